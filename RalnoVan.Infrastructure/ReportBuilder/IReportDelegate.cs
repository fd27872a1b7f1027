namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>
    /// A part that can be written into a report, under its own name.
    /// </summary>
    public interface IReportDelegate
    {
        string ItsReportName { get; }
    }
}
