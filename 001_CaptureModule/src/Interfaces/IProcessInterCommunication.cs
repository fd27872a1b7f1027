namespace CaptureModule.Interfaces
{
    /// <summary>
    /// Talks to the capture process that runs with administrator rights.
    /// </summary>
    public interface IProcessInterCommunication
    {
    }
}
