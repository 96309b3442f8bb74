/*
 * Code-behind for the start-export dialog. It forces software rendering on load and selects and
 * focuses the export name text the first time that box's binding target updates. It recenters the
 * dialog on screen when the clips-not-included area resizes while the dialog is loaded and that
 * area is visible.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Services;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.PerMonitorDpi;

namespace Dranetia.Phoenix.UI.Exports
{
  public partial class StartExportDialog : HighVisibilityDialog
  {
    private bool _selectAllAndFocusText = true;
    public StartExportDialog()
    {
      Loaded += (s, e) => {
        this.ForceSoftwareRenderingForWindow();
      };
      InitializeComponent();
    }

    private void exportNameTextBox_TargetUpdated(object sender, DataTransferEventArgs e)
    {
      if (_selectAllAndFocusText)
      {
        exportNameTextBox.SelectAll();
        exportNameTextBox.DispatcherFocus(Dispatcher);
        // Cleared after the first update, so later binding updates neither reselect the text nor
        // move focus.
        _selectAllAndFocusText = false;
      }
    }

    private void ClipsNotIncluded_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (IsLoaded && clipsNotIncludedScrollViewer.IsVisible)
      {
        this.CenterWindowOnScreen(0, 0);
      }
    }
  }
}
