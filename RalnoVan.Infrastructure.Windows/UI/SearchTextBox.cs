using System.Windows.Controls;

namespace RalnoVan.Infrastructure.Windows.UI
{
    /// <summary>
    /// The text box a filter's search text is typed in.
    /// </summary>
    public class SearchTextBox : TextBox
    {
    }
}
