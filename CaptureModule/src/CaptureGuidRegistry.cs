/*
 * Public GUID string constants identify general capture, AirPcap, NDIS and Realtek capture, and
 * the capture application.
 */
namespace CaptureModule
{
    public class CaptureGuidRegistry
    {
        /// <summary>
        /// Being const, each value is compiled into the assemblies that use it.
        /// </summary>
        public const string CAPTURE = "6D91D51A-B04C-4527-9AF7-8CC31EFF7AF6";
        public const string AIRPCAP_CAPTURE = "A06BE1BC-5B56-4B2E-8B40-87042DEBF60D";
        public const string NDIS_CAPTURE = "69A64ED3-8996-4C2B-BF28-AFBCF0261F6F";
        public const string REALTEK_CAPTURE = "132C813F-A174-4659-A67A-55CAD89AF273";
        public const string CAPTURE_APPLICATION = "FD3BF382-2C39-4B7D-8ED5-75213C23BB3F";
    }
}
