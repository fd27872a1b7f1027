using System.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.WiFi;

namespace RalnoVan.Shared.CoreWiFi
{
  /// <summary>
  /// Members take implicit values from 0, so Open is the default and reordering changes the
  /// numbers. Append new modes at the end to keep stored or cast values valid.
  /// </summary>
  public enum WifiSecurityModeEnum
  {
    // Summary:
    //     Wireless Open Security mode.
    Open,
    //
    // Summary:
    //     Wireless Wired Equivalent Privacy (WEP) security mode.
    Wep,
    //
    // Summary:
    //     Wireless Wifi Protected Access Pre-Shared Key (WPA-PSK) mode.
    WpaPsk,
    //
    // Summary:
    //     Wireless Wifi Protected Access (WPA) mode.
    Wpa,
    //
    // Summary:
    //     Wireless Wifi Protected Access 2 - Pre-Shared Key(WPA2-PSK) mode.
    Wpa2Psk,
    //
    // Summary:
    //     Wireless Wifi Protected Access 2 (WPA2) mode.
    Wpa2
  }
}
