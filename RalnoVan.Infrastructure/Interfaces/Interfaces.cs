namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// Checks text typed into a filter before the filter is applied.
    /// </summary>
    public interface IValidator
    {
        bool IsValid(string text);
    }

    /// <summary>
    /// Reads and writes the program's settings by key.
    /// </summary>
    public interface IAppSettingsAccessor
    {
        /// <summary>
        /// The saved value of the setting, or its default.
        /// </summary>
        object GetSetting(string key);

        /// <summary>
        /// Changes the setting and saves it for the next run.
        /// </summary>
        void SetSetting(string key, object value);
    }
}

namespace RalnoVan.UnilyticsLogger.Interfaces
{
    /// <summary>
    /// Records what the user does, for usage statistics.
    /// </summary>
    public interface IUnilyticsLogger
    {
    }
}

namespace Infrastructure.Services
{
    /// <summary>
    /// Tells whether the program is busy with a workflow step, such as loading a capture.
    /// </summary>
    public interface IWorkflowStatusProvider
    {
    }

    /// <summary>
    /// The program's one workflow status; no caller asks it anything yet.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IWorkflowStatusProvider))]
    public class WorkflowStatusProvider : IWorkflowStatusProvider
    {
    }

    public enum IEEE80211FrameSupertypeEnumeration
    {
        Management,
        Control,
        Data
    }

    public enum IEEE80211FrameTypeEnumeration
    {
        Beacon,
        ProbeRequest,
        ProbeResponse,
        Authentication,
        Association,
        Action,
        Rts,
        Cts,
        Ack,
        BlockAck,
        Data,
        QosData,
        NullData
    }
}

namespace RalnoVan.WiFi.Enums
{
    /// <summary>
    /// What the pies and tables group the packets by.
    /// </summary>
    public enum GroupType
    {
        Bssid,
        Client,
        Essid,
        Radio,
        Subframe
    }
}

namespace Infrastructure.Enums
{
    /// <summary>
    /// What the pies measure.
    /// </summary>
    public enum TreepieTypeEnum
    {
        Packets,
        Bytes,
        AirTime
    }
}

namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>
    /// A view whose content can be placed into a report.
    /// </summary>
    public interface IReportControlsHost
    {
    }
}

namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// A window of capture time that the time slider shows.
    /// </summary>
    public class TimeRangeBase
    {
        /// <summary>
        /// Where the window starts and ends, as shares of the capture's time, from 0 to 1.
        /// </summary>
        public double ItsStart { get; set; }
        public double ItsEnd { get; set; }
    }
}

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// Describes the running program to the licence module.
    /// </summary>
    public interface IAppInfoBase
    {
    }

    /// <summary>
    /// Asked before the program closes, so that work in hand can be kept.
    /// </summary>
    public interface IApplicationCloseHandler
    {
        /// <summary>
        /// False keeps the program open.
        /// </summary>
        bool CanApplicationClose();
    }
}

namespace RalnoVan.Infrastructure.Enums
{
    /// <summary>
    /// The user's answer to a prompt.
    /// </summary>
    public enum UserConfirmationResult
    {
        Cancel,
        Yes,
        No
    }
}
