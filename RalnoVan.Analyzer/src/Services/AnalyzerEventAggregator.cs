using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Analyzer.Services
{
    /// <summary>
    /// The event aggregator used to pass around a collection of observation reports.
    /// </summary>
    [Export(typeof (AnalyzerEventAggregator))]
    internal class AnalyzerEventAggregator : EventAggregator
    {
    }
}
