namespace RalnoVan.Analyzer.Services
{
    public partial class AnalyzerService
    {
        public void Dispose()
        {
            itsAPs = null;
            itsUnAssignedPackets = null;
            itsClients = null;
            analysisCompleted = null;
            ChannelObservationReportsAvailableEvent = null;
        }
    }
}
