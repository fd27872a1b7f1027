using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Details of the selected access point.
    /// </summary>
    public class BssidActiveSelectionView : UserControl
    {
        public static readonly DependencyProperty BssidNodeProperty = DependencyProperty.Register(
            "BssidNode", typeof(object), typeof(BssidActiveSelectionView), new FrameworkPropertyMetadata(null));
    }

    /// <summary>
    /// Details of the selected client or group.
    /// </summary>
    public class ClientActiveSelectionView : UserControl
    {
        public static readonly DependencyProperty ClientNodeProperty = DependencyProperty.Register(
            "ClientNode", typeof(object), typeof(ClientActiveSelectionView), new FrameworkPropertyMetadata(null));
    }

    /// <summary>
    /// Details of the selected frame type.
    /// </summary>
    public class SubframeActiveSelectionView : UserControl
    {
        public static readonly DependencyProperty SubframeNodeProperty = DependencyProperty.Register(
            "SubframeNode", typeof(object), typeof(SubframeActiveSelectionView), new FrameworkPropertyMetadata(null));
    }

    /// <summary>
    /// Details of the selected network name.
    /// </summary>
    public class EssidActiveSelectionView : UserControl
    {
    }

    /// <summary>
    /// Details of the selected radio.
    /// </summary>
    public class RadioActiveSelectionView : UserControl
    {
    }

    /// <summary>
    /// Details of the whole capture, when nothing is selected.
    /// </summary>
    public class RootActiveSelectionView : UserControl
    {
    }

    /// <summary>
    /// The table of network names.
    /// </summary>
    [Export]
    public class EssidAssociatedDataTableView : UserControl
    {
    }

    /// <summary>
    /// The table of radios.
    /// </summary>
    [Export]
    public class RadioAssociatedDataTableView : UserControl
    {
    }

    /// <summary>
    /// The table of frame types.
    /// </summary>
    [Export]
    public class SubframeAssociatedDataTableView : UserControl
    {
        public static readonly DependencyProperty SubframeListProperty = DependencyProperty.Register(
            "SubframeList", typeof(object), typeof(SubframeAssociatedDataTableView), new FrameworkPropertyMetadata(null));
    }
}
