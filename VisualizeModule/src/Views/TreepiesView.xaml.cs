using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using SharedVisualizationModule.View;
using SharedVisualizationModule.ViewModel;
using RalnoVan.ReportBuilder.Models;

namespace VisualizeModule.Views
{
    [Export]
    public partial class TreepiesView : IReportDelegate, IReportControlsHost, IPartImportsSatisfiedNotification
    {
        #region Public Variables

        #region Properties

        public string ItsReportName { get { return "Spectrum Breakdown"; } }

        [Import]
        private TreepieViewModel ViewModel { set; get; }

        /// <summary>
        /// The breadcrumb of the pies, above them.
        /// </summary>
        [Import]
        private Filters.Models.IHeaderTabElement ItsBreadcrumb { set { breadcrumbHost.Content = value; } }

        #endregion

        #endregion Public Variables

        public TreepiesView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            DataContext = ViewModel;
        }
    }
}
