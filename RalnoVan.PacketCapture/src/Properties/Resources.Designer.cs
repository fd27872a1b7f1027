namespace RalnoVan.PacketCapture.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("RalnoVan.PacketCapture.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Title
        {
            get
            {
                return ResourceManager.GetString("TurboActivateEyePADatFile", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon EyePA
        {
            get
            {
                object obj = ResourceManager.GetObject("EyePA", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string Description
        {
            get
            {
                return ResourceManager.GetString("ProNaDATFile", resourceCulture);
            }
        }
    }
}
