using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.PacketCapture.Views
{
    /// <summary>
    /// The main window: the capture dashboard beside the workflow tabs.
    /// </summary>
    [Export]
    public partial class Shell : Window
    {
        [ImportMany] private IEnumerable<IApplicationCloseHandler> ItsCloseHandlers { get; set; }

        public Shell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any close handler can keep the program open.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = !ItsCloseHandlers.All(handler => handler.CanApplicationClose());
            base.OnClosing(e);
        }
    }
}
