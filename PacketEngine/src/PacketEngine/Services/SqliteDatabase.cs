using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using PacketEngine.Interfaces;

namespace PacketEngine.Services
{
    /// <summary>
    /// A SQLite database file with a Packet and a Bssid table, one column per property of those
    /// classes, under the property's name.
    /// </summary>
    public class SqliteDatabase : IDatabase
    {
        private readonly SqliteConnection _connection;

        public SqliteDatabase(string databasePath)
        {
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath }.ToString());
            _connection.Open();
            // Tables are created only when absent. An existing table keeps its columns even if the
            // class has gained properties.
            CreateTable(typeof(Packet));
            CreateTable(typeof(Bssid));
        }

        public int InsertPackets(IEnumerable<Packet> packets)
        {
            return Insert(typeof(Packet), packets);
        }

        public int InsertBssids(IEnumerable<Bssid> bssids)
        {
            return Insert(typeof(Bssid), bssids);
        }

        /// <summary>
        /// Runs the query with parameters[i] bound to @p{i}, and maps each row's columns onto the
        /// properties of T of the same names.
        /// </summary>
        public List<T> SelectQuery<T>(string query, object[] parameters) where T : new()
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = query;
                for (var i = 0; parameters != null && i < parameters.Length; i++)
                {
                    // Null arguments are bound as SQL NULL.
                    command.Parameters.AddWithValue("@p" + i, parameters[i] ?? DBNull.Value);
                }
                var results = new List<T>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        for (var column = 0; column < reader.FieldCount; column++)
                        {
                            // Columns without a property of the same name, and NULL values, are
                            // skipped, so the property keeps its default.
                            var property = typeof(T).GetProperty(reader.GetName(column));
                            if (property == null || reader.IsDBNull(column))
                            {
                                continue;
                            }
                            var type = property.PropertyType;
                            var value = reader.GetValue(column);
                            // Enums are rebuilt from their integers, blobs are set as read, and
                            // other values are converted to the property's type.
                            property.SetValue(item, type.IsEnum
                                ? Enum.ToObject(type, value)
                                : type == typeof(byte[]) ? value : Convert.ChangeType(value, type));
                        }
                        results.Add(item);
                    }
                }
                return results;
            }
        }

        public void Close()
        {
            _connection.Close();
            _connection.Dispose();
        }

        private static PropertyInfo[] Columns(Type table)
        {
            // Only properties declared on the class itself become columns; inherited ones are left
            // out.
            return table.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType == table).ToArray();
        }

        private void CreateTable(Type table)
        {
            var columns = Columns(table).Select(p => p.Name + " " + SqlType(p.PropertyType));
            using (var command = _connection.CreateCommand())
            {
                // Table and column names come from the types and are placed into the SQL as they
                // stand.
                command.CommandText = "CREATE TABLE IF NOT EXISTS " + table.Name + " (" + string.Join(", ", columns) + ")";
                command.ExecuteNonQuery();
            }
        }

        private static string SqlType(Type type)
        {
            if (type == typeof(string)) return "TEXT";
            if (type == typeof(byte[])) return "BLOB";
            if (type == typeof(float) || type == typeof(double)) return "REAL";
            // Every other type, enums included, is stored as INTEGER.
            return "INTEGER";
        }

        private int Insert<T>(Type table, IEnumerable<T> rows)
        {
            var columns = Columns(table);
            var count = 0;
            // All rows share one transaction and one prepared command, and only the parameter
            // values change per row. If any row throws, the uncommitted transaction is disposed
            // and every row is rolled back.
            using (var transaction = _connection.BeginTransaction())
            using (var command = _connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = "INSERT INTO " + table.Name + " (" + string.Join(", ", columns.Select(c => c.Name))
                    + ") VALUES (" + string.Join(", ", columns.Select(c => "@" + c.Name)) + ")";
                var parameters = columns.Select(c => command.Parameters.Add(new SqliteParameter { ParameterName = "@" + c.Name })).ToArray();
                foreach (var row in rows)
                {
                    for (var i = 0; i < columns.Length; i++)
                    {
                        var value = columns[i].GetValue(row);
                        parameters[i].Value = value == null ? DBNull.Value
                            : columns[i].PropertyType.IsEnum ? Convert.ToInt64(value) : value;
                    }
                    count += command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            return count;
        }
    }
}
