using System.Collections.Generic;
using CaptureModule;
using RalnoVan.WiFi;
using RalnoVan.WiFi.PHYInfoTypes;
using Xunit;

namespace RalnoVan.Tests
{
    public class CaptureDeviceTests
    {
        [Fact]
        public void EachSetterNotifiesUnderItsOwnNameAndNotForAnUnchangedValue()
        {
            var device = new CaptureDevice();
            var raised = new List<string>();
            device.PropertyChanged += (sender, args) => raised.Add(args.PropertyName);
            // The same list instance is set in both rounds, so the second round holds an unchanged
            // reference.
            var channels = new List<int> { 1, 6, 11 };
            var mac = new MacAddress(0x0A0B0C0D0E0FL);

            // The second round repeats every value. Each name must therefore appear once, and a
            // setter that notifies on every set would add a second copy.
            for (var round = 0; round < 2; round++)
            {
                device.ItsDescription = "USB adapter";
                device.ItsDeviceIndex = 2;
                device.ItsName = "wlan0";
                device.ItsMacAddress = mac;
                device.ItsSupportFiveGHzFlag = true;
                device.ItsSupportedChannels = channels;
                device.ItsConfiguredChannel = 6;
                device.ItsConfiguredBonding = ChannelBondValuesEnum.Above;
            }

            // Notifications arrive in setter order.
            Assert.Equal(new[]
            {
                nameof(CaptureDevice.ItsDescription), nameof(CaptureDevice.ItsDeviceIndex),
                nameof(CaptureDevice.ItsName), nameof(CaptureDevice.ItsMacAddress),
                nameof(CaptureDevice.ItsSupportFiveGHzFlag), nameof(CaptureDevice.ItsSupportedChannels),
                nameof(CaptureDevice.ItsConfiguredChannel), nameof(CaptureDevice.ItsConfiguredBonding)
            }, raised);
        }
    }
}
