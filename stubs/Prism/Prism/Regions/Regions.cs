// Stand-in for Prism 4's regions (Microsoft.Practices.Prism.Regions), which no registry serves:
// the members this program names.
using System;
using System.ComponentModel.Composition;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Places views into the named regions of the shell.
    /// </summary>
    public interface IRegionManager
    {
    }

    /// <summary>
    /// The program's one region manager, as Prism's MEF bootstrapper exports it.
    /// </summary>
    [Export(typeof(IRegionManager))]
    public class RegionManager : IRegionManager
    {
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
