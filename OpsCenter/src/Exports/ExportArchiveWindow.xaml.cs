/*
 * Code-behind for the export archive window. On load it forces software rendering and sets the
 * width to 880 times the window's scale ratio, keeping the current height. On closing it has the
 * view model clean up before the base close handling runs.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.PerMonitorDpi;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// Interaction logic for ExportArchiveWindow.xaml
  /// </summary>
  public partial class ExportArchiveWindow : System.Windows.Window
  {
    public ExportArchiveWindow()
    {
      Loaded += (s, e) =>
      {
        this.ForceSoftwareRenderingForWindow();
      };
      InitializeComponent();
      Loaded += ExportArchiveWindow_Loaded;

    }

    private void ExportArchiveWindow_Loaded(Object sender, RoutedEventArgs e)
    {
      AdjustWidth();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      ((ExportArchiveWindowViewModel)DataContext).Cleanup();
      base.OnClosing(e);
    }

    private void AdjustWidth()
    {
      // For example, a scale ratio of 1.5 gives a width of 1320.
      double newWidth = this.GetScaleRatioForWindow() * 880;
      CommonGlobalWindowManager.MoveAndResizeWindow(this, null, null, newWidth, ActualHeight);
    }
  }
}
