using System;
using System.IO;

namespace CaptureModule.Services
{
    /// <summary>
    /// A new pcap capture file in a capture directory, written through frame by frame, so that its
    /// size on disk grows while the capture runs and it can be read meanwhile. Both capture handlers
    /// write through it.
    /// </summary>
    public sealed class CaptureFileWriter : IDisposable
    {
        private readonly BinaryWriter itsWriter;

        public CaptureFileWriter(string captureDirectory, uint linkType)
        {
            Directory.CreateDirectory(captureDirectory);
            ItsFileName = Path.Combine(captureDirectory, "capture_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".pcap");
            itsWriter = new BinaryWriter(new FileStream(ItsFileName, FileMode.Create, FileAccess.Write, FileShare.Read));
            itsWriter.Write(0xA1B2C3D4u);
            itsWriter.Write((ushort)2);
            itsWriter.Write((ushort)4);
            itsWriter.Write(0L);
            itsWriter.Write(65535u);
            itsWriter.Write(linkType);
            itsWriter.Flush();
        }

        public string ItsFileName { get; private set; }

        /// <summary>
        /// Writes one frame (radiotap header first); trimmed, a data frame keeps only its headers.
        /// </summary>
        public void Write(long timestampInUs, byte[] frame, uint originalLength, bool trimDataPackets)
        {
            var length = trimDataPackets ? TrimmedLength(frame) : frame.Length;
            itsWriter.Write((uint)(timestampInUs / 1000000));
            itsWriter.Write((uint)(timestampInUs % 1000000));
            itsWriter.Write((uint)length);
            itsWriter.Write(originalLength);
            itsWriter.Write(frame, 0, length);
            itsWriter.Flush();
        }

        /// <summary>
        /// A data frame keeps its radiotap and MAC headers; any other frame keeps all its bytes.
        /// </summary>
        private static int TrimmedLength(byte[] frame)
        {
            if (frame.Length < 4)
            {
                return frame.Length;
            }
            int radiotapLength = BitConverter.ToUInt16(frame, 2);
            if (frame.Length < radiotapLength + 2 || ((frame[radiotapLength] >> 2) & 0x03) != 2)
            {
                return frame.Length;
            }
            var flags = frame[radiotapLength + 1];
            var qos = (frame[radiotapLength] & 0x80) != 0;
            var headerLength = 24 + ((flags & 0x03) == 0x03 ? 6 : 0) + (qos ? 2 : 0) + (qos && (flags & 0x80) != 0 ? 4 : 0);
            return Math.Min(frame.Length, radiotapLength + headerLength);
        }

        public void Dispose()
        {
            itsWriter.Dispose();
        }
    }
}
