// Stand-in for CommandLineParser 1.9's attribute API ([Option("name", DefaultValue = ...)] and
// Parser.Default.ParseArguments), which no registry serves (2.x changed it). Written from this
// program's callers: long switches only, "--name value" or "--name=value"; a bool switch needs no
// value.
using System;
using System.Globalization;
using System.Reflection;

namespace CommandLine
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionAttribute : Attribute
    {
        public OptionAttribute(string longName)
        {
            LongName = longName;
        }

        public string LongName { get; private set; }

        public object DefaultValue { get; set; }
    }

    public class Parser
    {
        public static readonly Parser Default = new Parser();

        /// <summary>
        /// Fills each [Option] property of options from args, or with its default when the switch
        /// is absent. False when a switch is unknown or its value does not convert.
        /// </summary>
        public bool ParseArguments(string[] args, object options)
        {
            var properties = options.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var property in properties)
            {
                var option = property.GetCustomAttribute<OptionAttribute>();
                if (option != null && option.DefaultValue != null)
                {
                    property.SetValue(options, option.DefaultValue);
                }
            }

            for (var i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("--", StringComparison.Ordinal))
                {
                    return false;
                }
                var name = args[i].Substring(2);
                string value = null;
                var equals = name.IndexOf('=');
                if (equals >= 0)
                {
                    value = name.Substring(equals + 1);
                    name = name.Substring(0, equals);
                }

                var target = Array.Find(properties, p =>
                {
                    var option = p.GetCustomAttribute<OptionAttribute>();
                    return option != null && option.LongName == name;
                });
                if (target == null)
                {
                    return false;
                }

                if (value == null)
                {
                    if (target.PropertyType == typeof(bool))
                    {
                        value = bool.TrueString;
                    }
                    else if (i + 1 < args.Length)
                    {
                        value = args[++i];
                    }
                    else
                    {
                        return false;
                    }
                }

                try
                {
                    target.SetValue(options, Convert.ChangeType(value, target.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
