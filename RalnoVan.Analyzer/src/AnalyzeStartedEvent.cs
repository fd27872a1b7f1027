using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Analyzer
{
    /// <summary>
    /// Event that is fired when an analysis has been kicked off.
    /// </summary>
    public class AnalyzeStartedEvent : CompositePresentationEvent<EventArgs>
    {
    }
}
