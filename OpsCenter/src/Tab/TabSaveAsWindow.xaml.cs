/*
 * Code-behind for the save-as dialog. When the window loads, it first forces software rendering
 * and then selects and focuses the name box. This order holds because the first handler is
 * subscribed before InitializeComponent.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tab
{
    public partial class TabSaveAsWindow : HighVisibilityDialog
    {
        public TabSaveAsWindow()
        {
            Loaded += (s, e) => this.ForceSoftwareRenderingForWindow();
            this.InitializeComponent();
            Loaded += TabSaveAsWindow_Loaded;
        }

        private void TabSaveAsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued at Render priority, so the selection and focus happen after the Loaded
            // handler has returned.
            DispatcherWrapper.InvokeAsync(new System.Action(() =>
            {
                SelectName();
            }), Dispatcher, System.Windows.Threading.DispatcherPriority.Render, true);
        }

        public void SelectName()
        {
            this.tbName.SelectAll();
            this.tbName.Focus();
        }

    }
}
