using System;

namespace PacketEngine.Interfaces
{
    /// <summary>
    ///     Provides a contract for reporting progress with a value.
    /// </summary>
    public interface IProgressNotifier : IProgress<float>
    {
        #region Public Properties

        /// <summary>
        /// Settable flag alongside read-only name, priority and last value reported through
        /// IProgress&lt;float&gt;.
        /// </summary>
        bool ItsActiveFlag { get; set; }
        string ItsName { get; }
        int ItsPriority { get; }
        float ItsValue { get; }

        #endregion
    }
}
