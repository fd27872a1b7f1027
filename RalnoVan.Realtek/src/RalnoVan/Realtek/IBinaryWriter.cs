/*
 * Contract for a sink that takes byte arrays, slices of them and fixed-size integers, and can then
 * be closed.
 */
namespace RalnoVan.Realtek {
	public interface IBinaryWriter {
		void Close();

		void Write(byte[] buffer,
					int index,
					int count);

		void Write(byte value);
		void Write(ushort value);
		void Write(uint value);
		void Write(int value);
		void Write(sbyte value);

		void Write(byte[] buffer);
	}
}
