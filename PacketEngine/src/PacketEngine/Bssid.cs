/*
 * Holds settable attributes for one BSSID and derives ItsSupportedRates by scanning
 * ItsInformationElementBytes. ReadSupportedRates must therefore run after those bytes are
 * assigned, because a null array throws.
 */
namespace PacketEngine
{
    public class Bssid
    {
        public int ItsId { get; set; }
        public long ItsBssid { get; set; }
        public int ItsChannelWidth { get; set; }
        public int ItsChannel { get; set; }
        public int ItsSecondaryChannel { get; set; }
        public bool ItsBProtectionFlag { set; get; }
        public bool ItsGProtectionFlag { set; get; }
        public string ItsDeviceName { get; set; }
        public byte[] ItsSupportedRates { get; private set; }
        public string ItsEssid { get; set; }
        public bool ItsWepFlag { get; set; }
        public bool ItsWpaFlag { get; set; }
        public bool ItsWpa2Flag { get; set; }
        public bool ItsWpsFlag { get; set; }

        public byte[] ItsInformationElementBytes { get; set; }

        /// <summary>
        /// Sets ItsSupportedRates from the supported and extended supported rates elements (1 and
        /// 50) of ItsInformationElementBytes.
        /// </summary>
        internal void ReadSupportedRates()
        {
            var rates = new System.Collections.Generic.List<byte>();
            var elements = ItsInformationElementBytes;
            // Walks records of an id byte, a length byte and a payload. Each step needs both
            // header bytes, then skips 2 plus the length, so [1,2,x,y,50,1,z] yields x,y,z.
            for (var offset = 0; offset + 2 <= elements.Length; offset += 2 + elements[offset + 1])
            {
                // Clamps a length that runs past the array, so a truncated last element adds only
                // its remaining bytes instead of throwing.
                var size = System.Math.Min(elements[offset + 1], elements.Length - offset - 2);
                if (elements[offset] == 1 || elements[offset] == 50)
                {
                    rates.AddRange(new System.ArraySegment<byte>(elements, offset + 2, size));
                }
            }
            ItsSupportedRates = rates.ToArray();
        }
    }
}
