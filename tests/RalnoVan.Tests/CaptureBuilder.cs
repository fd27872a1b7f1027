using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RalnoVan.Tests
{
    /// <summary>
    /// Writes little-endian pcap files of radiotap (link type 127) 802.11 frames for the tests.
    /// </summary>
    internal sealed class CaptureBuilder
    {
        /// <summary>
        /// Radiotap Flags bit meaning the frame failed its FCS check.
        /// </summary>
        public const byte BadFcs = 0x40;
        private readonly List<byte[]> _records = new List<byte[]>();
        /// <summary>
        /// Record times start at one second and step 1000 µs, so the third record is stamped
        /// 1.002000 s. The counter is never reset, so a second Write continues from where the first
        /// stopped.
        /// </summary>
        private long _timeUs = 1000000;

        public static long Mac(int last)
        {
            // Written little-endian, Mac(6) becomes 00:11:22:33:44:06. Bits above 47 are lost,
            // because Frame keeps only six bytes.
            return 0x0000_0044_3322_1100L | (long)last << 40;
        }

        public CaptureBuilder Beacon(long bssid, string ssid, int channel, bool wpa2 = true, int heardOn = 0)
        {
            var body = new List<byte>();
            body.AddRange(new byte[8]);
            // Beacon interval 100 TU, then capability bits 0x0011 (ESS and Privacy).
            body.AddRange(new byte[] { 0x64, 0x00, 0x11, 0x00 });
            body.Add(0);
            // The SSID length is a single byte and counts chars, so the SSID must be ASCII and at
            // most 255 long.
            body.Add((byte)ssid.Length);
            body.AddRange(Encoding.ASCII.GetBytes(ssid));
            // Supported Rates with four rates, then DS Parameter Set holding the advertised
            // channel.
            body.AddRange(new byte[] { 1, 4, 0x82, 0x84, 0x8B, 0x96, 3, 1, (byte)channel });
            if (wpa2)
            {
                // RSN element holding only its version.
                body.AddRange(new byte[] { 48, 2, 1, 0 });
            }
            // Address 1 of -1L writes ff:ff:ff:ff:ff:ff. heardOn lets the radio channel differ
            // from the advertised one.
            return Frame(0x80, 0x00, -1L, bssid, bssid, body.ToArray(), heardOn == 0 ? channel : heardOn);
        }

        public CaptureBuilder Data(long receiver, long transmitter, long bssid, bool toDs, int channel,
            bool retry = false, byte radioFlags = 0, byte[] body = null)
        {
            // ToDS 0x01 or FromDS 0x02, plus Retry 0x08.
            var flags = (byte)((toDs ? 0x01 : 0x02) | (retry ? 0x08 : 0));
            return Frame(0x08, flags, receiver, transmitter, bssid, body ?? new byte[100], channel, radioFlags);
        }

        public CaptureBuilder Frame(byte frameControl, byte flags, long address1, long address2, long address3,
            byte[] body, int channel, byte radioFlags = 0, byte rate = 108, byte[] radiotapHeader = null, sbyte rssi = -50)
        {
            var frame = new List<byte> { frameControl, flags, 0x2C, 0x00 };
            foreach (var address in new[] { address1, address2, address3 })
            {
                frame.AddRange(BitConverter.GetBytes(address).AsSpan(0, 6).ToArray());
            }
            frame.AddRange(new byte[] { 0x10, 0x00 });
            frame.AddRange(body);
            // Channel 1 gives 2412 MHz, 13 gives 2472, 14 gives 2484, 36 gives 5180.
            var frequency = (ushort)(channel == 14 ? 2484 : channel <= 13 ? 2407 + 5 * channel : 5000 + 5 * channel);
            // Radiotap version 0, length 15, present bits Flags, Rate, Channel and dBm signal. 8 +
            // 1 + 1 + 2 + 2 + 1 = 15. Rate is in 500 kbps units, so 108 is 54 Mbps and 2 is 1
            // Mbps.
            var radiotap = new List<byte> { 0, 0, 15, 0, 0x2E, 0, 0, 0, radioFlags, rate };
            radiotap.AddRange(BitConverter.GetBytes(frequency));
            radiotap.AddRange(BitConverter.GetBytes((ushort)0x00C0));
            radiotap.Add(unchecked((byte)rssi));
            if (radiotapHeader != null)
            {
                // The replacement must carry its own length and present bits. None of the fields
                // built above are kept.
                radiotap = new List<byte>(radiotapHeader);
            }
            radiotap.AddRange(frame);
            _records.Add(radiotap.ToArray());
            return this;
        }

        public string Write(string path)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // Pcap global header: magic, version 2.4, zone and sigfigs 0, snaplen 65535, link
                // type 127. It is 24 bytes in all.
                writer.Write(0xA1B2C3D4u);
                writer.Write((ushort)2);
                writer.Write((ushort)4);
                writer.Write(0);
                writer.Write(0u);
                writer.Write(65535u);
                writer.Write(127u);
                foreach (var record in _records)
                {
                    writer.Write((uint)(_timeUs / 1000000));
                    writer.Write((uint)(_timeUs % 1000000));
                    // Captured and original lengths are equal, so every record is whole.
                    writer.Write((uint)record.Length);
                    writer.Write((uint)record.Length);
                    writer.Write(record);
                    _timeUs += 1000;
                }
            }
            return path;
        }

        public static string TempPath(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "ralnovan-" + Guid.NewGuid().ToString("N") + extension);
        }
    }
}
