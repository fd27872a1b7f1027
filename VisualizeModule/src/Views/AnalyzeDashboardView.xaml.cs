using System;
using System.ComponentModel.Composition;
using System.Windows;
using Infrastructure.Enums;
using Infrastructure.Services;
using VisualizeModule.ViewModels;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using System.Diagnostics.CodeAnalysis;

namespace VisualizeModule.Views
{
    [Export(typeof(IWorkflowTabView))]
    [ViewSortHint("05")]
    [Export(typeof(AnalyzeDashboardView))]
    public partial class AnalyzeDashboardView : IWorkflowTabView, IActiveAware, IPartImportsSatisfiedNotification
    {
        #region Public Variables

        #region Events

        public event EventHandler IsActiveChanged;

        #endregion

        #region Properties

        public bool IsActive { get; set; }
        public WorkflowItemsEnum ItsTabType { get { return WorkflowItemsEnum.NetworkAnalysis; } }

        [Import]
        private AnalyzeDashboardViewModel _viewModel { get; set; }


        #endregion
        #endregion Public Variables

        public AnalyzeDashboardView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            _analyzeDashboardViewModel = _viewModel;
            DataContext = _viewModel;
        }

        #region Private Variables

        #region Fields

        private bool _isActive;

        #endregion

        #region Services / Aggregators

        private AnalyzeDashboardViewModel _analyzeDashboardViewModel;

        #endregion

        #endregion
    }
}
