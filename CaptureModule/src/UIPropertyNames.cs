namespace CaptureModule
{
    /// <summary>
    /// The names CaptureDevice raises PropertyChanged under; each equals its property's name.
    /// </summary>
    public static class UIPropertyNames
    {
        /// <summary>
        /// Built with nameof, so renaming a CaptureDevice property renames its constant too, and
        /// the names raised stay matched to the properties.
        /// </summary>
        public const string ItsDescription = nameof(CaptureDevice.ItsDescription);
        public const string ItsDeviceIndex = nameof(CaptureDevice.ItsDeviceIndex);
        public const string ItsName = nameof(CaptureDevice.ItsName);
        public const string ItsMacAddress = nameof(CaptureDevice.ItsMacAddress);
        public const string ItsSupportFiveGHzFlag = nameof(CaptureDevice.ItsSupportFiveGHzFlag);
        public const string ItsSupportedChannels = nameof(CaptureDevice.ItsSupportedChannels);
        public const string ItsConfiguredChannel = nameof(CaptureDevice.ItsConfiguredChannel);
        public const string ItsConfiguredBonding = nameof(CaptureDevice.ItsConfiguredBonding);
    }
}
