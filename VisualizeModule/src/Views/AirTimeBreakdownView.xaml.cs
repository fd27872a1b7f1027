using System.Windows;
using System.Windows.Media;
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

        public AirTimeBreakdownView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) => DrawPie();
        }

        /// <summary>
        /// The selected networks' management, control and data shares and the other networks'
        /// share as wedges of one pie.
        /// </summary>
        private void DrawPie()
        {
            PieChart.Children.Clear();
            var data = DataContext as RalnoVan.Analyzer.Models.AirTimeBreakdownData;
            if (data == null || !data.ItsPercentagesArePossibleFlag)
            {
                return;
            }
            var start = -90.0;
            foreach (var (percent, color) in new[] { (data.ItsManagementPercent, Colors.SteelBlue), (data.ItsControlPercent, Colors.DarkOrange),
                (data.ItsDataPercent, Colors.SeaGreen), (data.ItsOtherNetworksPercent, Colors.Gray) })
            {
                PieChart.Children.Add(new Pie { ItsRadius = 50, ItsStartAngle = start, ItsWedgeAngle = System.Math.Min(percent * 3.6, 359.99), Fill = new SolidColorBrush(color) });
                start += percent * 3.6;
            }
        }
    }
}
