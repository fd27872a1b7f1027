namespace RalnoVan.WiFi
{
    /// <summary>
    /// 802.11 channel numbers and their centre frequencies in MHz.
    /// </summary>
    public static class Channels
    {
        public static int FromFrequency(int frequency)
        {
            if (frequency == 2484)
            {
                return 14;
            }
            if (frequency >= 2412 && frequency < 2484)
            {
                // For example, 2437 MHz gives (2437 - 2407) / 5 = 6. Off-grid values truncate.
                return (frequency - 2407) / 5;
            }
            if (frequency >= 5000 && frequency < 5900)
            {
                // For example, 5180 MHz gives channel 36.
                return (frequency - 5000) / 5;
            }
            // Frequencies outside these bands give 0.
            return 0;
        }

        public static int ToFrequency(int channel)
        {
            if (channel == 14)
            {
                return 2484;
            }
            // Channel 14 does not fit the 5 MHz formula. For example, 36 gives 5000 + 180 = 5180.
            return channel < 14 ? 2407 + 5 * channel : 5000 + 5 * channel;
        }
    }
}
