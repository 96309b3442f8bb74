using System;
using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Shows modal confirmation dialogs on top of other windows and always cleans up the view model
    /// afterwards.
    /// </summary>
    public class ConfirmationDialogComponent : IConfirmationDialogComponent
    {
        private readonly WindowManagerStateInfo _stateInfo;
        private readonly Lazy<IWorkspaceManager> _workspaceManager;

        public ConfirmationDialogComponent(Lazy<IWorkspaceManager> workspaceManager, WindowManagerStateInfo stateInfo)
        {
            _workspaceManager = workspaceManager;
            _stateInfo = stateInfo;
        }

        /// <summary>
        /// Resolves the owner to its WPF window; any error is logged and counts as not confirmed.
        /// </summary>
        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel, ISerWindow owner = null)
        {
            try
            {
                Window ownerWindow = null;

                if (owner != null)
                {
                    ownerWindow = _workspaceManager.Value.GetWindow(owner);
                }

                // The overload called here also runs Cleanup, so Cleanup runs twice on this path.
                return ShowConfirmationDialog(viewModel, ownerWindow);
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                return false;
            }
            finally
            {
                // If this resource would have been locked, this would need to be moved to the 
                // dialog (using IDisposable where the dialog can call Cleanup at the end of its 
                // using block).
                viewModel.Cleanup();
            }
        }

        public bool? ShowConfirmationDialog(ConfirmationDialogViewModel viewModel, System.Windows.Window owningWindow)
        {
            try
            {
                var dispatcher = Application.Current.Dispatcher;
                var dialogStartupLocation = WindowStartupLocation.CenterScreen;

                // With an owner the dialog runs on the owner's dispatcher and centres over it;
                // otherwise it uses the application dispatcher and centres on screen.
                if (owningWindow != null)
                {
                    owningWindow.Dispatcher.Invoke(() => owningWindow.Activate());
                    dispatcher = owningWindow.Dispatcher;
                    dialogStartupLocation = WindowStartupLocation.CenterOwner;
                }

                // Invoke blocks until the modal dialog closes, so the result comes back to the
                // caller on any thread.
                return dispatcher.Invoke(() =>
                {
                    var dialog = new ConfirmationDialog(viewModel);

                    dialog.Owner = owningWindow;
                    dialog.Topmost = true;
                    dialog.WindowStartupLocation = dialogStartupLocation;
                    return dialog.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
                return false;
            }
            finally
            {
                // If this resource would have been locked, this would need to be moved to the 
                // dialog (using IDisposable where the dialog can call Cleanup at the end of its 
                // using block).
                viewModel.Cleanup();
            }
        }

        public bool? ShowShutdownConfirmationDialog(ShutdownConfirmationDialogViewModel viewModel, ISerWindow owner = null, Window ownerWindow = null)
        {
            try
            {
                var dialog = new ShutdownConfirmationDialog(viewModel);

                // An owner that is not a TabWindow is ignored and the dialog keeps its default
                // position.
                if (owner != null)
                {
                    var multiviewWindow = _workspaceManager.Value.GetWindow(owner) as TabWindow;

                    if (multiviewWindow != null)
                    {
                        multiviewWindow.Activate();
                        dialog.Owner = multiviewWindow;
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    }
                }

                // A given WPF window takes precedence over the owner resolved above.
                if (ownerWindow != null)
                {
                    dialog.Owner = ownerWindow;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }

                dialog.Topmost = true;
                return dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                return false;
            }
            finally
            {
                // If this resource would have been locked, this would need to be moved to the 
                // dialog (using IDisposable where the dialog can call Cleanup at the end of its 
                // using block).
                viewModel.Cleanup();
            }
        }

    }
}
