// Stand-in for Prism 4's modularity (Microsoft.Practices.Prism.Modularity), which no registry
// serves: the members this program names.
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module of the program.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }

    /// <summary>
    /// Names a module that must be loaded before the marked one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; private set; }
    }
}
