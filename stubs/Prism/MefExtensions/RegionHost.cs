// Stand-in for Prism 4's region attached property (RegionManager.RegionName), which no registry
// serves: a ContentControl shows its region's last view, an ItemsControl all of them in
// ViewSortHint order.
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    public static class RegionHost
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionHost), new PropertyMetadata(null, RegionNameChanged));

        /// <summary>
        /// The bootstrapper's region manager, which the hosts attach to.
        /// </summary>
        public static RegionManager ItsRegionManager { get; set; }

        public static string GetRegionName(DependencyObject host)
        {
            return (string)host.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject host, string value)
        {
            host.SetValue(RegionNameProperty, value);
        }

        private static void RegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs args)
        {
            var contentControl = host as ContentControl;
            var itemsControl = host as ItemsControl;
            // A host that is neither control is silently ignored here; Prism raises an error when
            // no region adapter maps it.
            if (contentControl != null)
            {
                ItsRegionManager.AttachHost((string)args.NewValue, view => contentControl.Content = view);
            }
            else if (itemsControl != null)
            {
                ItsRegionManager.AttachHost((string)args.NewValue, view =>
                {
                    var hint = SortHint(view);
                    var index = itemsControl.Items.Cast<object>().Count(item => string.CompareOrdinal(SortHint(item), hint) <= 0);
                    itemsControl.Items.Insert(index, view);
                });
            }
        }

        private static string SortHint(object view)
        {
            var attribute = view.GetType().GetCustomAttribute<ViewSortHintAttribute>();
            return attribute == null ? string.Empty : attribute.Hint;
        }
    }
}
