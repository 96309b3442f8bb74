/*
 * Moves keyboard focus to the No button the first time the control gets a nonzero height, and
 * re-arms that step when the height drops to zero, so each new showing focuses it again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// User control used to provide a confirmation dialog when deleting an export file
  /// </summary>
  public partial class ExportConfirmationDialog : UserControl
  {
    private bool focusSet;
    public ExportConfirmationDialog()
    {
      InitializeComponent();
      SizeChanged += ExportConfirmationDialog_SizeChanged;
    }

    private void ExportConfirmationDialog_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (ActualHeight > 0 && !focusSet)
      {
        // The flag is set before dispatching, so further size changes while the dialog is visible
        // do not queue more focus calls.
        focusSet = true;
        DispatchHelper.DispatchIfNeededAsync(
          this,
          () => Keyboard.Focus(NoButton),
          DispatcherPriority.Render);
      }

      if (ActualHeight == 0)
      {
        focusSet = false;
      }
    }
  }
}
