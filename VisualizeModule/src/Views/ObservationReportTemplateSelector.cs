using RalnoVan.Analyzer.Models;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using VisualizeModule.ViewModels;

namespace VisualizeModule.Views
{
    class ObservationReportTemplateSelector : DataTemplateSelector
    {
        #region Private Variables

        #region Fields

        private DataTemplate _defaultTemplate;
        private DataTemplate _tableTemplate;

        #endregion

        #endregion

        #region Public Variables

        #region Properties
        public DataTemplate ItsDefaultTemplate { get; set; }
        public DataTemplate ItsTableTemplate { get; set; }

        #endregion

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return item is ObservationTableReport ? ItsTableTemplate : ItsDefaultTemplate;
        }

        #endregion Public Variables
    }
}
