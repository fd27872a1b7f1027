namespace RalnoVan.PacketCapture.Interfaces
{
    /// <summary>
    /// Implementations hold the current capture file and decide whether stopping the capture may
    /// discard it.
    /// </summary>
    public interface ICaptureFileSaver
    {
        /// <summary>
        /// Allows the capture file saver to ask the user or take other steps
        /// to make sure it is safe to stop the packet capture and destroy the current
        /// capture file name.
        /// </summary>
        /// <returns>True if all file operations can proceed, otherwise false.</returns>
        bool CanContinueWithCaptureDestroyingOperation();

        /// <summary>
        /// When this method is called the owning component has indicated that it will
        /// take responsibility for disposing of everything so the CaptureFileSaver should
        /// unwire all links so that the garbage collector will clean up everything properly.
        /// </summary>
        void ReleaseResponsibilityForSavingCurrentCaptureFile();

        /// <summary>
        /// Called after capture stops, so the saver can treat the current capture file as complete.
        /// </summary>
        void NotifyThatPacketCaptureWasStopped();

        /// <summary>
        /// Called when capture starts, passing the name of the file the new capture writes to.
        /// </summary>
        void NotifyThatPacketCaptureWasStarted(string filename);
    }
}
