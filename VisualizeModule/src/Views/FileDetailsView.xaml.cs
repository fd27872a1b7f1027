using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Threading;
using VisualizeModule.ViewModels;
using VisualizeModule.Views;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.ReportBuilder.Models;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace VisualizeModule.Views
{
    [Export]
    public partial class FileDetailsView : IPartImportsSatisfiedNotification, IReportControlsHost
    {
        [Import]
        private FileDetailsViewModel ViewModel { set; get; }

        public FileDetailsView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            DataContext = ViewModel;
        }
    }
}
