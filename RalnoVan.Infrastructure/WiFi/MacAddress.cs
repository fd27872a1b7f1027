namespace RalnoVan.WiFi.Interfaces
{
    /// <summary>
    /// A 48-bit hardware address.
    /// </summary>
    public interface IMacAddress
    {
        /// <summary>
        /// The six bytes as one number, the first byte sent in the lowest byte.
        /// </summary>
        long ItsValue { get; }
    }
}

namespace RalnoVan.WiFi
{
    using RalnoVan.WiFi.Interfaces;

    public class MacAddress : IMacAddress
    {
        public MacAddress(long value)
        {
            ItsValue = value & 0xFFFFFFFFFFFFL;
        }

        public MacAddress(byte[] bytes)
            : this(ToLong(bytes, 0))
        {
        }

        public long ItsValue { get; private set; }

        /// <summary>
        /// Reads six bytes at offset as an address, the first byte in the lowest byte of the result.
        /// </summary>
        public static long ToLong(byte[] bytes, int offset)
        {
            long value = 0;
            for (var i = 5; i >= 0; i--)
            {
                value = (value << 8) | bytes[offset + i];
            }
            return value;
        }

        /// <summary>
        /// Reads six hex pairs separated by colons or dashes, e.g. 00:11:22:AA:BB:CC.
        /// </summary>
        public static bool TryParse(string text, out long value)
        {
            value = 0;
            var parts = (text ?? string.Empty).Trim().Split(':', '-');
            var bytes = new byte[6];
            if (parts.Length != 6)
            {
                return false;
            }
            for (var i = 0; i < 6; i++)
            {
                if (parts[i].Length != 2 || !byte.TryParse(parts[i], System.Globalization.NumberStyles.HexNumber, null, out bytes[i]))
                {
                    return false;
                }
            }
            value = ToLong(bytes, 0);
            return true;
        }

        /// <summary>
        /// The address as six colon-separated hex pairs, e.g. 00:11:22:AA:BB:CC.
        /// </summary>
        public override string ToString()
        {
            var parts = new string[6];
            for (var i = 0; i < 6; i++)
            {
                parts[i] = ((ItsValue >> (8 * i)) & 0xFF).ToString("X2");
            }
            return string.Join(":", parts);
        }
    }
}

namespace RalnoVan.WiFi.PHYInfoTypes
{
    /// <summary>
    /// Where a 40 MHz capture puts its second 20 MHz channel, relative to the configured one.
    /// </summary>
    public enum ChannelBondValuesEnum
    {
        None,
        Above,
        Below
    }
}
