/*
 * Gives this control the imported SlidieViewModel as its data context as soon as MEF sets that
 * property. Its treepieSelector and barChart children get their own view models in
 * OnImportsSatisfied, which runs only after all imports are in, so both child view models are
 * present at that point.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    [Export]
    public partial class SlidieComboView : UserControl, IActiveAware, IPartImportsSatisfiedNotification
    {
        private bool _isActive;
        private EventHandler _itsIsActiveChanged;

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        [Import]
        public SlidieViewModel SlidieViewModel
        {
            // Write-only: setting it just assigns the control's data context.
            set { DataContext = value; }
        }

        [Import] TreepieSelectorViewModel itsTreepieViewModel;

        [Import] BarChartViewModel itsBarChartViewModel;

        public SlidieComboView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            treepieSelector.DataContext = itsTreepieViewModel;
            barChart.DataContext = itsBarChartViewModel;
        }

        public event EventHandler IsActiveChanged
        {
            add { _itsIsActiveChanged += value; }
            remove { _itsIsActiveChanged -= value; }
        }
    }
}
