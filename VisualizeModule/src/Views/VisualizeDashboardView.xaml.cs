using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Infrastructure.Enums;
using Infrastructure.Services;
using Infrastructure.Views;
using VisualizeModule.ViewModels;
using VisualizeModule.Views;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Analyzer.Services;

namespace VisualizeModule.Views
{
    [Export(typeof(IWorkflowTabView))]
    [ViewSortHint("03")]
    [Export(typeof(VisualizeDashboardView))]
    public partial class VisualizeDashboardView : IWorkflowTabView, IActiveAware, IDisposable, IPartImportsSatisfiedNotification
    {
        #region DependencyProperties

        public static readonly DependencyProperty ProcessingActiveFlagProperty = DependencyProperty.Register("ProcessingActiveFlag", typeof(bool), typeof(VisualizeDashboardView), new UIPropertyMetadata(false));

        #endregion

        #region Public Variables

        #region Events

        public event EventHandler IsActiveChanged;

        #endregion

        #region Properties

        public bool IsActive { get; set; }
        public bool ProcessingActiveFlag
        {
            get { return (bool) GetValue(ProcessingActiveFlagProperty); }
            set { SetValue(ProcessingActiveFlagProperty, value); }
        }
        public WorkflowItemsEnum ItsTabType { get { return WorkflowItemsEnum.SpectrumAnalysis; } }
        
        [Import]
        private VisualizeDashboardViewModel _viewModel { get; set; }

        #endregion
        #endregion Public Variables

        public VisualizeDashboardView()
        {
            InitializeComponent();
        }

        #region Private Variables

        #region Fields

        private bool _isActive;

        #endregion

        #region Services / Aggregators

        readonly IEventAggregator _EventAggregator;
        private readonly IAppSettingsAccessor _ItsSettingsAccessor;
        private VisualizeDashboardViewModel _visualizeDashboardViewModel;

        #endregion

        #endregion
    

        public void OnImportsSatisfied()
        {
            _visualizeDashboardViewModel = _viewModel;
            DataContext = _viewModel;
        }

        public void Dispose()
        {
        }
    }
}
