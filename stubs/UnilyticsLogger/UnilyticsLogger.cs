// Stand-in for the usage-statistics service behind IUnilyticsLogger: it records nothing.
using System.ComponentModel.Composition;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.UnilyticsLogger
{
    [Export(typeof(IUnilyticsLogger))]
    public class UnilyticsLogger : IUnilyticsLogger
    {
    }
}
