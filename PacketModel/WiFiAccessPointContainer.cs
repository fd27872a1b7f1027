using System.Collections.Generic;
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
    }
}
