using System.Collections.Generic;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Shared.CoreWiFi
{
    /// <summary>
    /// An access point found in the capture, with the clients seen talking to it.
    /// </summary>
    public class WiFiAccessPoint : NotificationObject
    {
        private bool itsSelectedFlag;

        public IMacAddress ItsBssid { get; set; }
        public string ItsSsid { get; set; }
        public int ItsChannel { get; set; }
        public WifiSecurityModeEnum ItsSecurityMode { get; set; }
        public List<WiFiClient> ItsClients { get; } = new List<WiFiClient>();

        /// <summary>
        /// Whether the user chose this access point for analysis.
        /// </summary>
        public bool ItsSelectedFlag
        {
            get { return itsSelectedFlag; }
            set { SetPropertyAndNotify(nameof(ItsSelectedFlag), ref itsSelectedFlag, value); }
        }
    }

    /// <summary>
    /// A station seen in data frames to or from an access point.
    /// </summary>
    public class WiFiClient
    {
        public IMacAddress ItsMacAddress { get; set; }
        public WiFiAccessPoint ItsAccessPoint { get; set; }
    }
}
