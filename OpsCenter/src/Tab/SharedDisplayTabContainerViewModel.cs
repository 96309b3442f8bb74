/*
 * View model for a tab container on a shared display. It hands every service straight to the base
 * class and adds two things: a command that asks the global window manager to show the shared
 * display exit dialog, and a fixed window margin.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Unity;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Tab
{
    public class SharedDisplayTabContainerViewModel : TabContainerViewModelBase
    {
        public SharedDisplayTabContainerViewModel(ViewModelContext viewModelContext, IWorkspaceManager workspaceManager, ITabLayoutManager layoutManager, IShutdownManager shutdownManager, IGlobalWindowManager globalWindowManager,
            IUnityContainer container, ISecurityManager securityManager, IKeyboardShortcutManager keyboardShortcutManager,
            ILoginManager loginManager, IViewModelFactory viewModelFactory)
            : base(viewModelContext, workspaceManager, layoutManager, shutdownManager, globalWindowManager, container, securityManager, keyboardShortcutManager, loginManager, viewModelFactory)
        {
            // Built once in the constructor, so the getter-only property always gives bindings the
            // same command instance.
            ShowSharedDisplayExitDialogCommand = new RelayCommand(ExecuteShowSharedDisplayExitDialogCommand);
        }

        public RelayCommand ShowSharedDisplayExitDialogCommand { get; }

        public Thickness MaximizedAndCollapsedWindowMargin
        {
            get
            {
                // Thickness takes left, top, right, bottom, so this gives 4 units of top margin
                // only.
                return new Thickness(0.0, 4.0, 0.0, 0.0);
            }
        }

        private void ExecuteShowSharedDisplayExitDialogCommand()
        {
            // _globalWindowManager is inherited from the base class. The command has no
            // can-execute predicate, so it is always enabled.
            _globalWindowManager.ShowSharedDisplayExitDialog();
        }
    }
}
