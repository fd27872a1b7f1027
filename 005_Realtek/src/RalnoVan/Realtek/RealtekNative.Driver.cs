using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Realtek {
	public partial class RealtekNative {
		public bool OpenDriver() { throw new NotImplementedException(); }
		public List<int> GetAdapters() { throw new NotImplementedException(); }
		public bool SetActiveCard(int adapterId) { throw new NotImplementedException(); }
		public string GetCardName() { throw new NotImplementedException(); }
		public IMacAddress GetMacAddress() { throw new NotImplementedException(); }
		public bool SupportsFiveGHz() { throw new NotImplementedException(); }
		public bool SetTwoFourGhzBand() { throw new NotImplementedException(); }
		public bool SetFiveGhzBand() { throw new NotImplementedException(); }
		public List<int> GetChannelsForCurrentBand() { throw new NotImplementedException(); }
		public bool SetChannel(int channel) { throw new NotImplementedException(); }
		public void ResetStats() { throw new NotImplementedException(); }
		public bool SetBufferSize(int bufferSize = 4 * 1024 * 1024) { throw new NotImplementedException(); }
		public byte[] Read() { throw new NotImplementedException(); }
		public bool StartMonitorMode() { throw new NotImplementedException(); }
		public bool StopMonitorMode() { throw new NotImplementedException(); }
	}
}
