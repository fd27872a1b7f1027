using RalnoVan.Infrastructure.Events;

namespace SharedVisualizationModule.Events
{
    /// <summary>
    /// Prism-style event whose payload is the treepie type being requested for the main view.
    /// </summary>
    public class RequestChangeMainTreepieEvent : CompositePresentationEvent<Infrastructure.Enums.TreepieTypeEnum>
    {
    }
}
