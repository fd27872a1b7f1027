using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Windows;
using System.Windows.Controls;
using VisualizeModule.ViewModels;
using RalnoVan.Infrastructure.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace VisualizeModule.Views
{
    [Export]
    public partial class NetworkListView : UserControl
    {
        [Import]
        private NetworkListViewModel ViewModel { set; get; }
    }
}
