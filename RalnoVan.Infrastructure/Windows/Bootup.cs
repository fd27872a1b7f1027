using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// Exports a module definition as an IModule, under the Guid that identifies it to the host.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RalnoVanModuleAttribute : ExportAttribute
    {
        public RalnoVanModuleAttribute(Type moduleType)
            : base(typeof(IModule))
        {
            ModuleName = moduleType.Name;
        }

        public string ModuleName { get; private set; }

        public string Guid { get; set; }
    }

    /// <summary>
    /// Loads a module of the program at start-up.
    /// </summary>
    public interface IModuleLoader
    {
    }
}

namespace RalnoVan.Infrastructure.Windows
{
    /// <summary>
    /// The regions of the shell window.
    /// </summary>
    public static class ShellRegionNames
    {
        public const string CaptureDashboardRegion = "CaptureDashboardRegion";
        public const string WorkflowTabRegion = "WorkflowTabRegion";
    }
}

namespace RalnoVan.Infrastructure.Windows.Interfaces
{
    /// <summary>
    /// A dashboard shown as a tab of the main window.
    /// </summary>
    public interface IDashboardView
    {
    }
}

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Brings back the dashboard that was open when the program last stopped unexpectedly.
    /// </summary>
    [Export]
    public class CrashRecoveryDashboardNavigator
    {
    }

    /// <summary>
    /// Writes the program's trace to a text file.
    /// </summary>
    [Export]
    public class TraceTextFileLoggerHandler
    {
    }
}

namespace Infrastructure.Services
{
    /// <summary>
    /// A view shown as a step of the workflow tabs.
    /// </summary>
    public interface IWorkflowTabView
    {
    }
}

namespace Infrastructure.Enums
{
    /// <summary>
    /// The workflow steps.
    /// </summary>
    public enum WorkflowItemsEnum
    {
        SpectrumAnalysis,
        NetworkAnalysis
    }
}

namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>
    /// Takes the parts a view registers for a report.
    /// </summary>
    public interface IReportRegistar
    {
    }

    /// <summary>
    /// Builds reports from the registered parts.
    /// </summary>
    public interface IReportBuilderService
    {
    }

    [Export(typeof(IReportBuilderService))]
    public class ReportBuilderService : IReportBuilderService
    {
    }
}
