/*
 * Declares a disposable coordinator for closing cells, tabs, tab containers and tab windows, and
 * for exiting or logging off. Most of its calls return tasks. The generic overloads take any
 * object with a close callback that receives a bool, and optionally a swapped-in object and a
 * cancel flag that defaults to false.
 */
using Dranetia.Phoenix.UI.Tab;
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.ViewModel;

namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    public interface IShutdownManager : IDisposable
    {
        int PendingTasksCount { get; }

        Task RequestClose(CellViewModelBase shutdownObject);

        Task RequestClose<U>(CellViewModelBase shutdownObject, U swapObject);

        Task RequestClose(CellViewModelBase shutdownObject, string dataSourceId, DateTime? time);

        Task RequestClose(TabViewModelBase shutdownObject);

        Task RequestClose(TabContainerViewModel shutdownObject);

        Task RequestClose(TabWindowViewModel shutdownObject);

        void RequestExitApplication(bool saveWorkspace = false);

        /// <summary>
        /// Logoff defaults to not saving the workspace and to the LoginCredentials login view.
        /// </summary>
        Task RequestLogoffApplication(bool saveWorkspace = false, Login.LoginViewState viewState = Login.LoginViewState.LoginCredentials);

        Task RequestClose<T>(
                T shutdownObject,
                Action<bool> closeAction,
                bool cancelClose = false);

        Task RequestClose<T, U>(
                T shutdownObject,
                Action<bool> closeAction,
                U swappedObject,
                bool cancelClose = false);
    }
}
