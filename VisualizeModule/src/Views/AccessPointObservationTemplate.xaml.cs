using System.Windows;
using RalnoVan.ReportBuilder.Models;
using System.Diagnostics.CodeAnalysis;

namespace VisualizeModule.Views
{
    public partial class AccessPointObservationTemplate : IReportControlsHost
    {
        public static readonly DependencyProperty IsFirstItemProperty = DependencyProperty.Register("IsFirstItem", typeof(bool), typeof(AccessPointObservationTemplate));
        public static readonly DependencyProperty ReportRegistarProperty = DependencyProperty.Register("ReportRegistar", typeof(IReportRegistar), typeof(AccessPointObservationTemplate));

        #region Private Variables

        #region Fields

        private static int _instanceCounter;

        #endregion

        #endregion

        #region Public Variables

        #region Properties

        public bool IsFirstItem
        {
            get { return (bool)GetValue(IsFirstItemProperty); }
            set { SetValue(IsFirstItemProperty, value); }
        }

        public IReportRegistar ReportRegistar
        {
            get { return (IReportRegistar)GetValue(ReportRegistarProperty); }
            set { SetValue(ReportRegistarProperty, value); }
        }

        #endregion

        #endregion Public Variables

        public AccessPointObservationTemplate()
        {
            InitializeComponent();
        }
    }
}
