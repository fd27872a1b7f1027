using System;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Published before a new capture is loaded: every view drops the data it shows.
    /// </summary>
    public class ClearAllDataEvent : CompositePresentationEvent<EventArgs>
    {
    }

    /// <summary>
    /// Published when the packets and access points of a capture have been loaded.
    /// </summary>
    public class PacketsUpdatedEvent : CompositePresentationEvent<EventArgs>
    {
    }

    /// <summary>
    /// Published when the filters in force change, so the views show the packets that pass.
    /// </summary>
    public class FiltersChangedEvent : CompositePresentationEvent<EventArgs>
    {
    }

    /// <summary>
    /// Published when the user picks what the pies and tables group by.
    /// </summary>
    public class GroupTypeChangedEvent : CompositePresentationEvent<RalnoVan.WiFi.Enums.GroupType>
    {
    }
}
