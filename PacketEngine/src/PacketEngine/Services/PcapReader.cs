using System;
using System.Collections.Generic;
using System.IO;

namespace PacketEngine.Services
{
    /// <summary>
    /// One record of a pcap capture file.
    /// </summary>
    internal sealed class CaptureRecord
    {
        public long TimestampInUs;
        public byte[] Data;
        public uint OriginalLength;
    }

    /// <summary>
    /// Reads the records of a pcap capture file, in either byte order, with micro- or nanosecond
    /// timestamps.
    /// </summary>
    internal sealed class PcapReader
    {
        private readonly BinaryReader _reader;
        private readonly bool _swapped;
        private readonly bool _nanoseconds;

        public PcapReader(Stream stream)
        {
            _reader = new BinaryReader(stream);
            var header = _reader.ReadBytes(24);
            if (header.Length < 24)
            {
                throw new InvalidDataException("The file is too short to be a pcap capture file.");
            }
            // The magic number, read in host order, tells whether the file's byte order is
            // reversed and whether timestamps are in nanoseconds.
            var magic = BitConverter.ToUInt32(header, 0);
            switch (magic)
            {
                case 0xA1B2C3D4: break;
                case 0xD4C3B2A1: _swapped = true; break;
                case 0xA1B23C4D: _nanoseconds = true; break;
                case 0x4D3CB2A1: _swapped = true; _nanoseconds = true; break;
                default:
                    throw new InvalidDataException("The file is not a pcap capture file (unknown magic number).");
            }
            // The link-layer type sits at byte 20 of the global header.
            LinkType = (int)Read32(header, 20);
        }

        public int LinkType { get; private set; }

        public IEnumerable<CaptureRecord> ReadRecords()
        {
            while (true)
            {
                var header = _reader.ReadBytes(16);
                if (header.Length < 16)
                {
                    yield break;
                }
                var seconds = Read32(header, 0);
                var fraction = Read32(header, 4);
                var capturedLength = Read32(header, 8);
                var data = _reader.ReadBytes((int)capturedLength);
                // A record cut off by the end of the file is still returned. Its original length
                // is set to the captured length, so it is treated as truncated downstream.
                yield return new CaptureRecord
                {
                    TimestampInUs = seconds * 1000000L + (_nanoseconds ? fraction / 1000 : fraction),
                    Data = data,
                    OriginalLength = data.Length < capturedLength ? capturedLength : Read32(header, 12)
                };
                // Stops after a cut record because the stream has ended.
                if (data.Length < capturedLength)
                {
                    yield break;
                }
            }
        }

        private uint Read32(byte[] bytes, int offset)
        {
            var value = BitConverter.ToUInt32(bytes, offset);
            return _swapped ? System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(value) : value;
        }
    }
}
