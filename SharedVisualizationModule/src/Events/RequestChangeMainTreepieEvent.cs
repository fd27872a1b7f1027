using RalnoVan.Infrastructure.Events;

namespace SharedVisualizationModule.Events
{
    /// <summary>
    /// Prism-style event whose payload is the treepie type being requested for the main view.
    /// </summary>
    public class RequestChangeMainTreepieEvent : CompositePresentationEvent<Infrastructure.Enums.TreepieTypeEnum>
    {
    }

    /// <summary>
    /// The group the user picked, by an arc of the pies or a row of the tables; the active
    /// selection shows it.
    /// </summary>
    public class NodeSelectedEvent : CompositePresentationEvent<PacketModel.Services.PacketGroup>
    {
    }
}
