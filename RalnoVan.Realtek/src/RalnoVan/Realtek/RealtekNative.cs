/*
 * Wraps a Realtek capture driver through kernel32 device I/O, using CreateFile, DeviceIoControl,
 * ReadFile and GetOverlappedResult. It defines the marshalled layouts exchanged with those calls
 * and holds the driver handle, the adapter list, an unmanaged buffer and the read position within
 * it. The class is partial and is exported through MEF both as itself and as IRealtekNative.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using RalnoVan.WiFi.Interfaces;
using Microsoft.Win32.SafeHandles;

namespace RalnoVan.Realtek {
	[Export]
	[Export(typeof(IRealtekNative))]
	public partial class RealtekNative : IRealtekNative {
		/// <summary>
		/// Offset and Pointer share byte 8, as in the union inside the Win32 OVERLAPPED structure,
		/// so writing one overwrites the other.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 20)]
		public struct OverlappedStruct {
			[FieldOffset(0)] public UInt32 Internal;
			[FieldOffset(4)] public UInt32 InternalHigh;
			[FieldOffset(8)] public UInt32 Offset;
			[FieldOffset(8)] public IntPtr Pointer;
			[FieldOffset(12)] public UInt32 OffsetHigh;
			[FieldOffset(16)] public IntPtr hEvent;
		}
		/// <summary>
		/// This declaration does not set SetLastError, so Marshal.GetLastWin32Error does not report
		/// why this call failed.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "DeviceIoControl")]
		internal static extern bool DeviceIoControl(
			SafeFileHandle hDevice,
			uint dwIoControlCode,
			IntPtr lpInBuffer,
			int nInBufferSize,
			IntPtr lpOutBuffer,
			int nOutBufferSize,
			[In, Out] ref int nBytesReturned,
			IntPtr lpOverlapped);
		/// <summary>
		/// CharSet.Unicode passes the path as UTF-16. When the open fails, the returned
		/// SafeFileHandle is invalid, and the cause can be read with Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "CreateFile", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern SafeFileHandle CreateFile(
			string lpFileName,
			uint dwDesiredAccess,
			uint dwShareMode,
			IntPtr lpSecurityAttributes,
			uint dwCreationDisposition,
			uint dwFlagsAndAttributes,
			IntPtr hTemplateFile);

		[DllImport("kernel32", EntryPoint = "ReadFile", SetLastError = true)]
		internal static extern bool ReadFile(
			SafeFileHandle hDevice,
			IntPtr bufferPtr,
			int dwBytesToRead,
			ref int dwBytesRead,
			IntPtr lpOverlapped);

		/// <summary>
		/// When bWait is true, this call blocks until the overlapped operation finishes and then
		/// reports the number of bytes moved.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetOverlappedResult", SetLastError = true)]
		internal static extern bool GetOverlappedResult(
			SafeFileHandle hFile,
			IntPtr pOverlapped,
			ref int lpNumberOfBytesTransferred,
			bool bWait);
		/// <summary>
		/// The layout is 512 bytes of description (256 UTF-16 chars, terminator included), a 6-byte
		/// MAC and 22 extra bytes, 540 bytes in total.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal class AdapterDetails {
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			internal string Description;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			internal Byte[] MacAddress;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
			internal Byte[] ExtraData;
		}

		/// <summary>
		/// The layout is a 2-byte length followed by a fixed 200-byte payload, 202 bytes in total.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class CommandBuffer {
			internal Int16 Length;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
			internal Byte[] Payload;
		}

		/// <summary>
		/// Four 32-bit counters, 16 bytes laid out in declaration order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class StatsCounters {
			internal UInt32 RxFrames;
			internal UInt32 TxFrames;
			internal UInt32 RxErrors;
			internal UInt32 TxErrors;
		}
		/// <summary>
		/// Four 16-bit fields, 8 bytes in declaration order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class SignalParameters
		{
			internal Int16 ChannelNumber;
			internal Int16 BandId;
			internal Int16 TxPower;
			internal Int16 DataRate;
		}
		private SafeFileHandle _driverHandle;
		private List<int> _adapters;
		/// <summary>
		/// These are the standard Win32 access flags for CreateFile. With OPEN_EXISTING, the open
		/// fails if the device does not already exist.
		/// </summary>
		const UInt32 GENERIC_READ = 0x80000000;
		const UInt32 GENERIC_WRITE = 0x40000000;
		const UInt32 OPEN_EXISTING = 3;
		/// <summary>
		/// This matches the Win32 INVALID_HANDLE_VALUE.
		/// </summary>
		const Int64 INVALID_HANDLE = -1;
		const UInt32 PacketHeaderSize = 12;
		private UInt32 _currentReadStartIndex;
		private UInt32 _currentReadSize;

		private IntPtr _buffer;

		private int _bufferSize;

		const int RadioHeaderSize = 34;
		/// <summary>
		/// 32 * 1024 gives 32768 bytes.
		/// </summary>
		const int CaptureBufferLength = 32 * 1024;
		const uint ATSonRData1Address = 0x0022E084;
		const uint ATSonReg68Address = 0x0022E090;
		const uint ATSonReg6cAddress = 0x0022E094;
		const uint ATSonReg70Address = 0x0022E098;
		const uint ATSonReg74Address = 0x0022E09C;
		const uint ATSonReg78Address = 0x0022E0A0;
		const uint ATSonReg7cAddress = 0x0022E0A4;
		const uint ATSonReg80Address = 0x0022E0A8;
		const uint ATSonReg88Address = 0x0022E0B0;
		const uint ATSonReg8cAddress = 0x0022E0B4;
		const uint ATSonReg90Address = 0x0022E0B8;
		const uint ATSonRegECAddress = 0x0022E0EC;
		const uint ATSonRegF0Address = 0x0022E0F0;
		const int SmallBufferSize = 64;
		const int LargeBufferSize = 128;
		const short EnableCaptureBase = 0x0b38;
		const short SetChannelBase = 0x0f38;
		const short SwitchBandBase = 0x0838;
		const uint M = 997;
		const UInt32 ADAPTER_MODE_IBSS = 0x40000000;
	}
}
