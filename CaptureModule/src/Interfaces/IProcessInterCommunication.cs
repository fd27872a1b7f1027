namespace CaptureModule.Interfaces
{
    /// <summary>
    /// Talks to the capture process that runs with administrator rights.
    /// </summary>
    public interface IProcessInterCommunication
    {
    }
}

namespace CaptureModule.Services
{
    /// <summary>
    /// The program's link to the capture process; no caller asks it anything yet.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(Interfaces.IProcessInterCommunication))]
    public class ProcessInterCommunication : Interfaces.IProcessInterCommunication
    {
    }
}
