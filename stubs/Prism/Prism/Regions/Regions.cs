// Stand-in for Prism 4's regions (Microsoft.Practices.Prism.Regions), which no registry serves:
// the members this program names.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Places views into the named regions of the shell.
    /// </summary>
    public interface IRegionManager
    {
        void AddToRegion(string regionName, object view);
    }

    /// <summary>
    /// The program's one region manager, which the bootstrapper puts into the container. A view
    /// added before its region's host exists is shown when the host attaches.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, List<object>> itsViews = new Dictionary<string, List<object>>();
        private readonly Dictionary<string, Action<object>> itsHosts = new Dictionary<string, Action<object>>();

        public void AddToRegion(string regionName, object view)
        {
            List<object> views;
            if (!itsViews.TryGetValue(regionName, out views))
            {
                itsViews.Add(regionName, views = new List<object>());
            }
            views.Add(view);
            Action<object> show;
            if (itsHosts.TryGetValue(regionName, out show))
            {
                show(view);
            }
        }

        /// <summary>
        /// Makes show the host of the region: it is handed each view of the region, those added
        /// so far first.
        /// </summary>
        public void AttachHost(string regionName, Action<object> show)
        {
            itsHosts[regionName] = show;
            List<object> views;
            if (itsViews.TryGetValue(regionName, out views))
            {
                views.ForEach(show);
            }
        }
    }

    /// <summary>
    /// Orders views within a region by this hint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            Hint = hint;
        }

        public string Hint { get; private set; }
    }
}
