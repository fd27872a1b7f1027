using System.Windows;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.ReportBuilder.Models;

namespace VisualizeModule.Views
{
    public partial class AirTimeBreakdownView : IReportControlsHost, IReportDelegate
    {
        #region DependencyProperties

        public static readonly DependencyProperty ReportRegistarProperty = DependencyProperty.Register("ReportRegistar", typeof(IReportRegistar), typeof(AirTimeBreakdownView));

        #endregion

        #region Private Variables

        #region Fields

        private static int _instanceCounter;

        #endregion

        #endregion

        #region Public Variables

        #region Properties

        public string ItsReportName { get { return "Airtime Breakdown"; } }
        public IReportRegistar ReportRegistar
        {
            get { return (IReportRegistar)GetValue(ReportRegistarProperty); }
            set { SetValue(ReportRegistarProperty, value); }
        }

        #endregion

        #endregion Public Variables
    }
}
