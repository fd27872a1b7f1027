using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using SharedVisualizationModule.View;
using SharedVisualizationModule.ViewModel;
using RalnoVan.ReportBuilder.Models;

namespace VisualizeModule.Views
{
    [Export]
    public partial class TreepiesView : IReportDelegate, IReportControlsHost
    {
        #region Public Variables

        #region Properties

        public string ItsReportName { get { return "Spectrum Breakdown"; } }

        [Import]
        private TreepieViewModel ViewModel { set; get; }

        #endregion

        #endregion Public Variables
    }
}
