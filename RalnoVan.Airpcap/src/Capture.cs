/*
 * Wraps the native AirPcap library through P/Invoke to list adapters, open one, read and set its
 * channel and channel bonding, and read captured frames. All native state is static: the adapter
 * handle, the 256 KiB read buffer and the read position within it. Every instance therefore works
 * on the same single open adapter. The order of use is Open, then channel calls or StartReading
 * followed by repeated Read calls, then Close; Open itself first closes any adapter already open.
 * Read hands out frames one at a time from a buffer that the driver fills with many records per
 * call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RalnoVan.WiFi;
using RalnoVan.WiFi.PHYInfoTypes;

namespace RalnoVan.Airpcap
{
    public sealed class Capture
    {
        /// <summary>
        /// Standard pcap link-layer type values for plain 802.11 frames, PPI headers and radiotap
        /// headers.
        /// </summary>
        private const int LinkTypeIeee80211 = 105;
        private const int LinkTypePpi = 192;
        private const int LinkTypeRadiotap = 127;
        /// <summary>
        /// Static, so every Capture shares one adapter handle and its buffers.
        /// </summary>
        private static IntPtr adapterHandle;
        private static IntPtr readEventHandle;
        private static IntPtr packetBuffer;
        private static IntPtr headerBuffer;
        private static IntPtr dataBuffer;

        private enum ValidationMode
        {
            /// <summary>
            /// Numbering starts at 1, so zero matches no member.
            /// </summary>
            AcceptEverything = 1,
            AcceptCorrectFrames,
            AcceptCorruptFrames,
            Unknown,
        }

        /// <summary>
        /// Holds the frame from the most recent successful Read; each Read assigns a new array to
        /// it.
        /// </summary>
        public static byte[] ItsCurrentPacketData { get; private set; }

        /// <summary>
        /// The AirPcap link type that delivers 802.11 frames behind a radiotap header.
        /// </summary>
        private const int AirpcapLinkTypeRadio = 2;
        /// <summary>
        /// Size of the unmanaged buffer that Open allocates and passes to AirpcapRead.
        /// </summary>
        private const int ReadBufferSize = 256 * 1024;
        private const int ErrorBufferSize = 256;
        /// <summary>
        /// The number of bytes the last AirpcapRead stored, and the offset of the next unread
        /// record; Read refills the buffer once the offset reaches the fill.
        /// </summary>
        private static int readBufferFilled;
        private static int readOffset;

        /// <summary>
        /// Mirrors one node of the library's device list: a pointer to the next node and two ANSI
        /// strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DeviceDescription
        {
            public IntPtr Next;
            public IntPtr Name;
            public IntPtr Description;
        }

        /// <summary>
        /// Sequential fields of 4, 1, 1 and 2 bytes give 8 bytes per entry, which is the stride
        /// used to walk the supported-channel array; the sign of ExtChannel gives the bonding side.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ChannelInfo
        {
            public uint Frequency;
            public sbyte ExtChannel;
            public byte Flags;
            public ushort Reserved;
        }

        /// <summary>
        /// Every caller here passes IntPtr.Zero as the error buffer, so no error text is collected.
        /// </summary>
        [DllImport("airpcap")] private static extern bool AirpcapGetDeviceList(out IntPtr devices, IntPtr error);
        [DllImport("airpcap")] private static extern void AirpcapFreeDeviceList(IntPtr devices);
        [DllImport("airpcap")] private static extern IntPtr AirpcapOpen([MarshalAs(UnmanagedType.LPStr)] string name, IntPtr error);
        [DllImport("airpcap")] private static extern void AirpcapClose(IntPtr handle);
        [DllImport("airpcap")] private static extern bool AirpcapGetMacAddress(IntPtr handle, byte[] mac);
        [DllImport("airpcap")] private static extern bool AirpcapGetDeviceSupportedChannels(IntPtr handle, out IntPtr channels, out uint count);
        [DllImport("airpcap")] private static extern bool AirpcapGetDeviceChannelEx(IntPtr handle, out ChannelInfo channel);
        [DllImport("airpcap")] private static extern bool AirpcapSetDeviceChannelEx(IntPtr handle, ChannelInfo channel);
        [DllImport("airpcap")] private static extern bool AirpcapSetLinkType(IntPtr handle, int linkType);
        [DllImport("airpcap")] private static extern bool AirpcapSetFcsValidation(IntPtr handle, ValidationMode mode);
        [DllImport("airpcap")] private static extern bool AirpcapRead(IntPtr handle, IntPtr buffer, uint size, out uint received);

        /// <summary>
        /// The adapters' names and descriptions.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetDevices()
        {
            var devices = new List<KeyValuePair<string, string>>();
            IntPtr list;
            if (!AirpcapGetDeviceList(out list, IntPtr.Zero))
            {
                // A failed list call yields an empty list instead of an exception.
                return devices;
            }
            // Walks the native linked list until Next is null; each string is copied into a
            // managed string before the list is freed below.
            for (var next = list; next != IntPtr.Zero;)
            {
                var device = Marshal.PtrToStructure<DeviceDescription>(next);
                devices.Add(new KeyValuePair<string, string>(Marshal.PtrToStringAnsi(device.Name), Marshal.PtrToStringAnsi(device.Description)));
                next = device.Next;
            }
            AirpcapFreeDeviceList(list);
            return devices;
        }

        /// <summary>
        /// Opens the adapter for reading frames behind radiotap headers, corrupt ones included.
        /// </summary>
        public bool Open(string deviceName)
        {
            // Closing first frees the previous handle and buffer, which would otherwise be lost
            // when the static fields are overwritten.
            Close();
            adapterHandle = AirpcapOpen(deviceName, IntPtr.Zero);
            if (adapterHandle == IntPtr.Zero)
            {
                return false;
            }
            // The buffer is allocated only after a successful open, and the read positions are
            // reset so the first Read starts with an AirpcapRead instead of parsing old records.
            packetBuffer = Marshal.AllocHGlobal(ReadBufferSize);
            readBufferFilled = readOffset = 0;
            return true;
        }

        public bool StartReading()
        {
            // The && short-circuits, so FCS validation is set only if the link type was accepted;
            // AcceptEverything keeps frames with bad checksums.
            return AirpcapSetLinkType(adapterHandle, AirpcapLinkTypeRadio)
                && AirpcapSetFcsValidation(adapterHandle, ValidationMode.AcceptEverything);
        }

        public MacAddress GetMacAddress()
        {
            // Six bytes for the MAC address; the result is null when the library call fails.
            var mac = new byte[6];
            return AirpcapGetMacAddress(adapterHandle, mac) ? new MacAddress(mac) : null;
        }

        public List<int> GetSupportedChannels()
        {
            var result = new List<int>();
            IntPtr channels;
            uint count;
            if (AirpcapGetDeviceSupportedChannels(adapterHandle, out channels, out count))
            {
                var size = Marshal.SizeOf<ChannelInfo>();
                // Entry i is read at i times the struct size from the returned pointer; entries
                // whose frequencies map to the same channel number are kept once, in the order
                // first seen.
                for (var i = 0; i < count; i++)
                {
                    var channel = Channels.FromFrequency((int)Marshal.PtrToStructure<ChannelInfo>(channels + i * size).Frequency);
                    if (!result.Contains(channel))
                    {
                        result.Add(channel);
                    }
                }
            }
            return result;
        }

        public int GetChannel(out ChannelBondValuesEnum bonding)
        {
            ChannelInfo info;
            bonding = ChannelBondValuesEnum.None;
            // On failure the result is channel 0 with bonding None.
            if (!AirpcapGetDeviceChannelEx(adapterHandle, out info))
            {
                return 0;
            }
            // A positive ExtChannel means the bonded channel lies above, a negative one below, and
            // zero means no bonding.
            bonding = info.ExtChannel > 0 ? ChannelBondValuesEnum.Above : info.ExtChannel < 0 ? ChannelBondValuesEnum.Below : ChannelBondValuesEnum.None;
            return Channels.FromFrequency((int)info.Frequency);
        }

        public bool SetChannel(int channel, ChannelBondValuesEnum bonding)
        {
            // Flags and Reserved stay zero; Above maps to +1, Below to -1 and any other value to
            // 0.
            var info = new ChannelInfo
            {
                Frequency = (uint)Channels.ToFrequency(channel),
                ExtChannel = (sbyte)(bonding == ChannelBondValuesEnum.Above ? 1 : bonding == ChannelBondValuesEnum.Below ? -1 : 0)
            };
            return AirpcapSetDeviceChannelEx(adapterHandle, info);
        }

        /// <summary>
        /// Reads the next frame, with its radiotap header, into ItsCurrentPacketData; false when
        /// the adapter has none now.
        /// </summary>
        public bool Read(out long timestampInUs, out uint originalLength)
        {
            timestampInUs = 0;
            originalLength = 0;
            // One AirpcapRead returns many records, so a new read happens only after every record
            // in the buffer has been used.
            if (readOffset >= readBufferFilled)
            {
                uint received;
                // A failed read and an empty one both report no frame; the buffer state is kept,
                // so the next call simply tries again.
                if (!AirpcapRead(adapterHandle, packetBuffer, ReadBufferSize, out received) || received == 0)
                {
                    return false;
                }
                readBufferFilled = (int)received;
                readOffset = 0;
            }
            // Each record: seconds, microseconds, captured length, original length, header
            // length, then the frame; records start on 4-byte boundaries.
            var record = packetBuffer + readOffset;
            // Casting to uint keeps field values at or above 2^31 positive; for example, 5 seconds
            // and 250 microseconds give 5000250.
            timestampInUs = (uint)Marshal.ReadInt32(record) * 1000000L + (uint)Marshal.ReadInt32(record, 4);
            var capturedLength = Marshal.ReadInt32(record, 8);
            originalLength = (uint)Marshal.ReadInt32(record, 12);
            var headerLength = (ushort)Marshal.ReadInt16(record, 16);
            var data = new byte[capturedLength];
            // The frame starts headerLength bytes into the record, so the copy skips the record
            // header; the radiotap header comes with the frame data.
            Marshal.Copy(record + headerLength, data, 0, capturedLength);
            ItsCurrentPacketData = data;
            // Moves past the header and the frame, rounded up to 4 bytes: a header of 20 plus a
            // frame of 102 is 122, adding 3 gives 125, and masking gives 124.
            readOffset += (headerLength + capturedLength + 3) & ~3;
            return true;
        }

        /// <summary>
        /// Each part is released only if it is set and is zeroed afterwards, so further calls
        /// change nothing.
        /// </summary>
        public void Close()
        {
            if (adapterHandle != IntPtr.Zero)
            {
                AirpcapClose(adapterHandle);
                adapterHandle = IntPtr.Zero;
            }
            if (packetBuffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(packetBuffer);
                packetBuffer = IntPtr.Zero;
            }
        }
    }
}
