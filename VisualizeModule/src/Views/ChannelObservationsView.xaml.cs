using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using VisualizeModule.ViewModels;

namespace VisualizeModule.Views
{
    [Export]
    public partial class ChannelObservationsView : UserControl, IPartImportsSatisfiedNotification
    {
        #region DependencyProperties

        public static readonly DependencyProperty ProcessingActiveFlagProperty = DependencyProperty.Register("ProcessingActiveFlag", typeof(bool), typeof(ChannelObservationsView));

        #endregion

        #region Public Variables

        #region Properties

        [Import]
        private ChannelObservationsViewModel ViewModel { set; get; }

        public bool ProcessingActiveFlag
        {
            get { return (bool)GetValue(ProcessingActiveFlagProperty); }
            set { SetValue(ProcessingActiveFlagProperty, value); }
        }

        #endregion

        #endregion Public Variables

        public ChannelObservationsView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            DataContext = ViewModel;
        }
    }
}
