using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Realtek {
	/// <summary>
	/// The driver's commands: each is a buffered DeviceIoControl whose code is the command's base
	/// under the driver's device type. Lists come back in a CommandBuffer (Length entries, one byte
	/// each); the adapter's details in AdapterDetails, whose first extra byte has bit 0 set when
	/// the adapter has 5 GHz channels. ReadFile fills the buffer with frames, each behind a
	/// PacketHeaderSize header (frame length, then capture time in microseconds).
	/// </summary>
	public partial class RealtekNative {
		const string DriverDeviceName = "\\\\.\\RtlWifiMonitor";
		const uint DriverDeviceType = 0x0022;
		const short GetAdaptersBase = 0x0438;
		const short SelectAdapterBase = 0x0538;
		const short AdapterDetailsBase = 0x0638;
		const short GetChannelsBase = 0x0738;
		const short ResetStatsBase = 0x0938;
		const short SetBufferSizeBase = 0x0a38;

		public bool OpenDriver() {
			_driverHandle?.Dispose();
			_driverHandle = CreateFile(DriverDeviceName, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
			return _driverHandle.DangerousGetHandle().ToInt64() != INVALID_HANDLE && !_driverHandle.IsInvalid;
		}

		public List<int> GetAdapters() {
			_adapters = ReadList(GetAdaptersBase);
			return _adapters;
		}

		public bool SetActiveCard(int adapterId) {
			return Control(SelectAdapterBase, adapterId, null);
		}

		public string GetCardName() {
			var details = new AdapterDetails();
			return Control(AdapterDetailsBase, null, details) ? details.Description : null;
		}

		public IMacAddress GetMacAddress() {
			var details = new AdapterDetails();
			return Control(AdapterDetailsBase, null, details) ? new MacAddress(details.MacAddress) : null;
		}

		public bool SupportsFiveGHz() {
			var details = new AdapterDetails();
			return Control(AdapterDetailsBase, null, details) && (details.ExtraData[0] & 0x01) != 0;
		}

		public bool SetTwoFourGhzBand() {
			return Control(SwitchBandBase, 0, null);
		}

		public bool SetFiveGhzBand() {
			return Control(SwitchBandBase, 1, null);
		}

		public List<int> GetChannelsForCurrentBand() {
			return ReadList(GetChannelsBase);
		}

		public bool SetChannel(int channel) {
			var parameters = new SignalParameters { ChannelNumber = (short)channel, BandId = (short)(channel > 14 ? 1 : 0) };
			return Control(SetChannelBase, parameters, null);
		}

		public void ResetStats() {
			Control(ResetStatsBase, new StatsCounters(), null);
		}

		public bool SetBufferSize(int bufferSize = 4 * 1024 * 1024) {
			if (_buffer != IntPtr.Zero) {
				Marshal.FreeHGlobal(_buffer);
			}
			_buffer = Marshal.AllocHGlobal(bufferSize);
			_bufferSize = bufferSize;
			_currentReadStartIndex = _currentReadSize = 0;
			return Control(SetBufferSizeBase, bufferSize, null);
		}

		/// <summary>
		/// The next frame the driver captured, or null when it has none.
		/// </summary>
		public byte[] Read() {
			if (_currentReadSize < PacketHeaderSize) {
				var bytesRead = 0;
				if (!ReadFile(_driverHandle, _buffer, _bufferSize, ref bytesRead, IntPtr.Zero) || bytesRead < PacketHeaderSize) {
					_currentReadSize = 0;
					return null;
				}
				_currentReadStartIndex = 0;
				_currentReadSize = (uint)bytesRead;
			}
			var header = _buffer + (int)_currentReadStartIndex;
			var length = (uint)Marshal.ReadInt32(header);
			ItsReadFrameTime = Marshal.ReadInt64(header + 4);
			length = Math.Min(length, _currentReadSize - PacketHeaderSize);
			var frame = new byte[length];
			Marshal.Copy(header + (int)PacketHeaderSize, frame, 0, (int)length);
			_currentReadStartIndex += PacketHeaderSize + length;
			_currentReadSize -= PacketHeaderSize + length;
			return frame;
		}

		public long ItsReadFrameTime { get; private set; }

		public bool StartMonitorMode() {
			return Control(EnableCaptureBase, 1, null);
		}

		public bool StopMonitorMode() {
			return Control(EnableCaptureBase, 0, null);
		}

		private List<int> ReadList(short command) {
			var list = new CommandBuffer { Payload = new byte[200] };
			var result = new List<int>();
			if (Control(command, null, list)) {
				for (var i = 0; i < list.Length && i < list.Payload.Length; i++) {
					result.Add(list.Payload[i]);
				}
			}
			return result;
		}

		/// <summary>
		/// Sends one command; input is an int or a layout class, output a layout class it fills.
		/// </summary>
		private bool Control(short command, object input, object output) {
			var inSize = input == null ? 0 : input is int ? sizeof(int) : Marshal.SizeOf(input);
			var outSize = output == null ? 0 : Marshal.SizeOf(output);
			var inBuffer = Marshal.AllocHGlobal(Math.Max(inSize, 1));
			var outBuffer = Marshal.AllocHGlobal(Math.Max(outSize, 1));
			try {
				if (input is int) {
					Marshal.WriteInt32(inBuffer, (int)input);
				} else if (input != null) {
					Marshal.StructureToPtr(input, inBuffer, false);
				}
				var returned = 0;
				var code = (DriverDeviceType << 16) | (ushort)command;
				if (!DeviceIoControl(_driverHandle, code, inBuffer, inSize, outBuffer, outSize, ref returned, IntPtr.Zero)) {
					return false;
				}
				if (output != null) {
					Marshal.PtrToStructure(outBuffer, output);
				}
				return true;
			} finally {
				Marshal.FreeHGlobal(inBuffer);
				Marshal.FreeHGlobal(outBuffer);
			}
		}
	}
}
