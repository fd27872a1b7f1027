using System.Collections.Generic;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.PHYInfoTypes;

namespace CaptureModule
{
    /// <summary>
    /// Bindable description of one capture adapter. Each setter passes its matching UIPropertyNames
    /// key to SetPropertyAndNotify, so a wrong key would leave bound UI showing the old value.
    /// </summary>
    public class CaptureDevice : NotificationObject
    {
        // These fields are used in the UI
        private int itsDeviceIndex;
        private string itsName;
        private int itsConfiguredChannel;
        private string itsDescription;
        private IMacAddress itsMacAddress;
        private bool itsSupportFiveGHzFlag;
        private List<int> itsSupportedChannels;
        private ChannelBondValuesEnum itsConfiguredBonding;

        public string ItsDescription
        {
            get { return itsDescription; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsDescription, ref itsDescription, value); }
        }

        public int ItsDeviceIndex
        {
            get { return itsDeviceIndex; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsDeviceIndex, ref itsDeviceIndex, value); }
        }

        public string ItsName
        {
            get { return itsName; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsName, ref itsName, value); }
        }

        public IMacAddress ItsMacAddress
        {
            get { return itsMacAddress; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsMacAddress, ref itsMacAddress, value); }
        }

        /// <summary>
        /// The flag is stored on its own and is not derived from ItsSupportedChannels.
        /// </summary>
        public bool ItsSupportFiveGHzFlag
        {
            get { return itsSupportFiveGHzFlag; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsSupportFiveGHzFlag, ref itsSupportFiveGHzFlag, value); }
        }
        
        /// <summary>
        /// Normally, each device would support exactly one set of channels, either the 2.4 GHz band OR the 5 GHz band.
        /// However, some devices support all channels in all bands that they're designed for (802.11b/g/n/ac)
        /// and these multi-band devices are allowed to hop as it suits the application.
        /// </summary>
        [NotNull]
        public List<int> ItsSupportedChannels
        {
            get { return itsSupportedChannels; }
            // Only assigning a new list goes through this setter and notifies; adding to or
            // removing from the current list in place does not.
            set { SetPropertyAndNotify(UIPropertyNames.ItsSupportedChannels, ref itsSupportedChannels, value); }
        }

        public int ItsConfiguredChannel
        {
            get { return itsConfiguredChannel; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsConfiguredChannel, ref itsConfiguredChannel, value); }
        }

        public ChannelBondValuesEnum ItsConfiguredBonding
        {
            get { return itsConfiguredBonding; }
            set { SetPropertyAndNotify(UIPropertyNames.ItsConfiguredBonding, ref itsConfiguredBonding, value); }
        }
    }
}
