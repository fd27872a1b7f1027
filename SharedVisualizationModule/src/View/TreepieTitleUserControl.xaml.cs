/*
 * A user control with a Title dependency property. The getter and setter go straight through
 * GetValue and SetValue, with no default value and no change callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    public partial class TreepieTitleUserControl
    {
        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof (string), typeof (TreepieTitleUserControl));

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public TreepieTitleUserControl()
        {
            InitializeComponent();
        }
    }
}
