using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.PacketCapture.Events
{
    /// <summary>
    /// Published when a capture starts, with the path of the file it writes.
    /// </summary>
    public class CaptureStartedEvent : CompositePresentationEvent<string>
    {
    }

    /// <summary>
    /// Published when a capture stops, with the path of the file it wrote.
    /// </summary>
    public class CaptureStoppedEvent : CompositePresentationEvent<string>
    {
    }

    /// <summary>
    /// Published when the user saved the capture file, with the path it was saved to.
    /// </summary>
    public class CaptureFileSavedEvent : CompositePresentationEvent<string>
    {
    }

    /// <summary>
    /// Published when a capture adapter arrives or leaves.
    /// </summary>
    public class CaptureDevicesChangedEvent : CompositePresentationEvent<EventArgs>
    {
    }
}
