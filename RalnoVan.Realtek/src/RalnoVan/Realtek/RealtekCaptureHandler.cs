using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CaptureModule;
using CaptureModule.Interfaces;
using CaptureModule.Services;

namespace RalnoVan.Realtek {
	/// <summary>
	/// Captures from a Realtek USB adapter through its driver into a pcap file, counting each
	/// frame. Importers ask for this contract name together with ICaptureHandler.
	/// </summary>
	[Export("RealtekCaptureHandler", typeof(ICaptureHandler))]
	public class RealtekCaptureHandler : ICaptureHandler {
		const uint PcapLinkTypeRadiotap = 127;
		private readonly IRealtekNative _realtekNative;
		private readonly LivePacketCounter _packetCounter;
		private readonly string _captureDirectory = Path.Combine(Path.GetTempPath(), "RalnoVan", "Captures");
		private List<CaptureDevice> _adapters = new List<CaptureDevice>();
		private CancellationTokenSource _captureCancellation;
		private Task _captureTask;
		private CaptureFileWriter _captureWriter;

		[ImportingConstructor]
		public RealtekCaptureHandler(IRealtekNative realtekNative, LivePacketCounter packetCounter) {
			_realtekNative = realtekNative;
			_packetCounter = packetCounter;
			ItsTrimmingSupportedFlag = true;
		}

		/// <summary>
		/// The adapters the driver lists now, none when no driver answers; while a capture runs,
		/// the last list.
		/// </summary>
		public List<CaptureDevice> ItsAdapterList {
			get {
				lock (_realtekNative) {
					if (ItsCaptureActiveFlag) {
						return _adapters;
					}
					_adapters = new List<CaptureDevice>();
					if (!_realtekNative.OpenDriver()) {
						return _adapters;
					}
					foreach (var adapterId in _realtekNative.GetAdapters()) {
						if (!_realtekNative.SetActiveCard(adapterId) || !_realtekNative.SetTwoFourGhzBand()) {
							continue;
						}
						var channels = _realtekNative.GetChannelsForCurrentBand();
						var fiveGhz = _realtekNative.SupportsFiveGHz();
						if (fiveGhz && _realtekNative.SetFiveGhzBand()) {
							channels.AddRange(_realtekNative.GetChannelsForCurrentBand());
						}
						var name = _realtekNative.GetCardName();
						_adapters.Add(new CaptureDevice {
							ItsDeviceIndex = adapterId,
							ItsName = name,
							ItsDescription = name,
							ItsMacAddress = _realtekNative.GetMacAddress(),
							ItsSupportFiveGHzFlag = fiveGhz,
							ItsSupportedChannels = channels,
							ItsConfiguredChannel = channels.FirstOrDefault()
						});
					}
					return _adapters;
			
				}
			}
		}

		public int ItsBondingValue { get; set; }
		public bool ItsBondingSupportedFlag { get { return false; } }
		public bool ItsAutoChannelWidthFlag { get { return false; } }
		public int ItsPriority { get { return 1; } }
		public bool ItsSupportsMultipleCaptureStreamsFlag { get { return false; } }
		public string ItsCaptureFileName { get; private set; }
		public bool ItsCaptureActiveFlag { get; private set; }
		/// <summary>
		/// The driver hands frames behind a radiotap header, so data frames can be trimmed.
		/// </summary>
		public bool ItsTrimmingSupportedFlag { get; private set; }
		public bool ItsTrimDataPacketsFlag { get; set; }

		/// <summary>
		/// Selects the adapter, its band and channel, sets the buffer and starts monitor mode, then
		/// writes the frames to a new pcap file until StopCapture.
		/// </summary>
		public bool StartCapture(CaptureDevice device) {
			lock (_realtekNative) {
				if (ItsCaptureActiveFlag || !_realtekNative.OpenDriver() || !_realtekNative.SetActiveCard(device.ItsDeviceIndex)) {
					return false;
				}
				var band = device.ItsConfiguredChannel > 14 ? _realtekNative.SetFiveGhzBand() : _realtekNative.SetTwoFourGhzBand();
				if (!band || !_realtekNative.SetChannel(device.ItsConfiguredChannel) || !_realtekNative.SetBufferSize()) {
					return false;
				}
				_realtekNative.ResetStats();
				if (!_realtekNative.StartMonitorMode()) {
					return false;
				}
				_captureWriter = new CaptureFileWriter(_captureDirectory, PcapLinkTypeRadiotap);
				ItsCaptureFileName = _captureWriter.ItsFileName;
				_packetCounter.Reset();
				_captureCancellation = new CancellationTokenSource();
				var token = _captureCancellation.Token;
				_captureTask = Task.Run(() => CaptureFrames(token));
				ItsCaptureActiveFlag = true;
				return true;
		
			}
		}

		public void StopCapture() {
			if (!ItsCaptureActiveFlag) {
				return;
			}
			_realtekNative.StopMonitorMode();
			_captureCancellation.Cancel();
			_captureTask.Wait();
			_captureCancellation.Dispose();
			_captureWriter.Dispose();
			ItsCaptureActiveFlag = false;
		}

		private void CaptureFrames(CancellationToken token) {
			while (!token.IsCancellationRequested) {
				var frame = _realtekNative.Read();
				if (frame == null) {
					Thread.Sleep(10);
					continue;
				}
				_captureWriter.Write(_realtekNative.ItsReadFrameTime, frame, (uint)frame.Length, ItsTrimDataPacketsFlag);
				_packetCounter.Count();
			}
		}
	}
}
