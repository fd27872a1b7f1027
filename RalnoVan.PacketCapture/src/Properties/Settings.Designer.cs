namespace RalnoVan.PacketCapture.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool settingsUpgradeRequired
        {
            get
            {
                return ((bool)(this["settingsUpgradeRequired"]));
            }
            set
            {
                this["settingsUpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("44")]
        public int preferredCaptureChannel
        {
            get
            {
                return ((int)(this["preferredCaptureChannel"]));
            }
            set
            {
                this["preferredCaptureChannel"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool trimDataPackets
        {
            get
            {
                return ((bool)(this["trimDataPackets"]));
            }
            set
            {
                this["trimDataPackets"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{}")]
        public string apAliases
        {
            get
            {
                return ((string)(this["apAliases"]));
            }
            set
            {
                this["apAliases"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Bssid")]
        public string _selectedGroupType
        {
            get
            {
                return ((string)(this["_selectedGroupType"]));
            }
            set
            {
                this["_selectedGroupType"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RealtekDriverSetup.exe")]
        public string driverSetupPath
        {
            get
            {
                return ((string)(this["driverSetupPath"]));
            }
            set
            {
                this["driverSetupPath"] = value;
            }
        }
    }
}
