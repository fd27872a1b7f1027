using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Infrastructure.Views
{
    /// <summary>
    /// Shows the progress of the work in hand.
    /// </summary>
    [Export]
    public class ProgressView : UserControl
    {
    }
}
