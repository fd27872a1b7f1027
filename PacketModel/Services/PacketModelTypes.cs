using System.Collections.ObjectModel;

namespace PacketModel.Services
{
    /// <summary>
    /// The time window of the packets shown.
    /// </summary>
    public class DateRange
    {
    }

    /// <summary>
    /// Sorts the packets into time buckets for the time slider.
    /// </summary>
    public class PacketBucketsGenerator
    {
    }
}

namespace PacketModel
{
    /// <summary>
    /// The packets of one slice of time.
    /// </summary>
    public class PacketTimeBucket
    {
    }

    /// <summary>
    /// The names the user gave access points.
    /// </summary>
    public class ApAliasService
    {
    }

    /// <summary>
    /// An observable list that the tables bind to.
    /// </summary>
    public class JsonObservableCollection<T> : ObservableCollection<T>
    {
    }
}
