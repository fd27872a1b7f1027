namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// Tells an issue from a solution; Issue is the default.
    /// </summary>
    public enum ObservationType
    {
        Issue,
        Solution
    }
}
