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
    public partial class NetworkListView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private NetworkListViewModel ViewModel { set; get; }

        public NetworkListView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            DataContext = ViewModel;
        }

        private DispatcherTimer _searchTimer;

        /// <summary>
        /// Searches ItsSearchEventTimeDelay after the last keystroke.
        /// </summary>
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            _searchTimer?.Stop();
            _searchTimer = new DispatcherTimer { Interval = ViewModel.ItsSearchEventTimeDelay.TimeSpan };
            _searchTimer.Tick += (timer, args) =>
            {
                _searchTimer.Stop();
                ViewModel.ItsSearchCommand.Execute(null);
            };
            _searchTimer.Start();
        }
    }
}
