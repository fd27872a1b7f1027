/*
 * Header tab element exported for composition; once its view model import is filled, that view
 * model becomes the control's data context.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Filters.Models;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    [Export(typeof(IHeaderTabElement))]
    public partial class BreadcrumbUserControl : UserControl, IHeaderTabElement, ITabElement, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Free slot the tab host uses to identify this element.
        /// </summary>
        public object ItsTag { get; set; }

        [Import] private BreadcrumbViewModel itsViewModel;

        public BreadcrumbUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Until this runs the DataContext is unset, so bindings in the markup resolve nothing.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = itsViewModel;
        }
    }
}
