using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infrastructure.Views
{
    /// <summary>
    /// Shows the progress of the work in hand.
    /// </summary>
    [Export]
    public class ProgressView : UserControl
    {
        /// <summary>
        /// A bar of the dashboard's ProgressRange (done, out of) while it processes.
        /// </summary>
        public ProgressView()
        {
            var bar = new ProgressBar { Height = 16, Margin = new System.Windows.Thickness(40), VerticalAlignment = System.Windows.VerticalAlignment.Center };
            bar.SetBinding(RangeBase.ValueProperty, "ProgressRange.Item1");
            bar.SetBinding(RangeBase.MaximumProperty, "ProgressRange.Item2");
            Content = bar;
        }
    }
}
