namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Saves and restores a data grid's column layout.
    /// </summary>
    public class DataGridSettingsHandler
    {
    }
}
