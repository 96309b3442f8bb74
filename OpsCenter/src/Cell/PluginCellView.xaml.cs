using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class PluginCellView : CellViewBase
    {
        public PluginCellView()
        {
            InitializeComponent();

            // The plug-in's window is sized to this cell's window only when placed there, so a
            // layout change, full screen or client resize places it again at the new size. Placed
            // once layout has moved the cell's window, and only when that window exists.
            localWindow.SizeChanged += (sender, e) => Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                if (localWindow.WindowHandle != 0) ChangeSourceVisibility(true);
            }));
        }

        private PluginCellViewModel ViewModel
        {
            get { return (DataContext as PluginCellViewModel); }
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Call this just in case the window wasn't created yet for
            // the first plugin to start.
            localWindow.WindowHandle = localWindow.WindowHandle;
            base.OnLoaded(sender, e);
        }

        public void ChangeSourceVisibility(bool isVisible)
        {
            // Handle 0 tells the plugin it has no window, which hides its output.
            var outputWindow = 0; // Hide by default
            if (isVisible) outputWindow = localWindow.WindowHandle; // Show if we can.

            // SwitchWindow is an async call that notifies the plugin that this cell's window has
            // changed.  It's arguably a fire and forget call because the result doesn't
            // feed into the rest of the process here.  However, we still want to log if
            // there's a problem.

            ViewModel?.Plugin?.SwitchWindow(outputWindow).RunAsync();
        }        
    }
}
