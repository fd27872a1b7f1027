using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using RalnoVan.Shared.CoreWiFi;

namespace PacketModel
{
    /// <summary>
    /// The access points of the capture in use.
    /// </summary>
    [Export]
    public class WiFiAccessPointContainer
    {
        public List<WiFiAccessPoint> ItsAccessPoints { get; } = new List<WiFiAccessPoint>();

        /// <summary>
        /// The access points whose SSID or BSSID holds the text, all for no text, by SSID then BSSID.
        /// </summary>
        public List<WiFiAccessPoint> Search(string text)
        {
            return ItsAccessPoints.OrderBy(accessPoint => accessPoint.ItsSsid).ThenBy(accessPoint => accessPoint.ItsBssid.ItsValue)
                .Where(accessPoint => string.IsNullOrEmpty(text) || (accessPoint.ItsSsid ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                    || accessPoint.ItsBssid.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }
    }
}
