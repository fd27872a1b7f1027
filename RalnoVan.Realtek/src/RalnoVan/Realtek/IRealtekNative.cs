using System.Collections.Generic;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Realtek {
	/// <summary>
	/// Adapter-specific calls act on the card chosen by SetActiveCard.
	/// </summary>
	public interface IRealtekNative {
		bool OpenDriver();
		List<int> GetAdapters();

		bool SetActiveCard(int adapterId);
		string GetCardName();
		IMacAddress GetMacAddress();
		bool SupportsFiveGHz();

		bool SetTwoFourGhzBand();
		bool SetFiveGhzBand();
		List<int> GetChannelsForCurrentBand();
		bool SetChannel(int channel);

		void ResetStats();

		/// <summary>
		/// The default asks the driver for a 4 MiB buffer (4 * 1024 * 1024 = 4194304 bytes).
		/// </summary>
		bool SetBufferSize(int bufferSize = 4 * 1024 * 1024);
		byte[] Read();

		/// <summary>
		/// The capture time, in microseconds since 1970, of the frame Read returned last.
		/// </summary>
		long ItsReadFrameTime { get; }

		bool StartMonitorMode();
		bool StopMonitorMode();
	}
}
