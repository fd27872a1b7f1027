/*
 * Enumerates four access-point values, numbered zero to three by default.
 */
namespace VisualizeModule.ViewModels
{
    public enum WiFiAccessPointValueEnum
    {
        Channel,
        MacAddress,
        SecurityMode,
        SecurityImage
    }
}
