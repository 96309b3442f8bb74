using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;

namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    public class PluginFinder : IPluginFinder
    {
        /// <summary>
        ///     Lazily provides the global window manager.
        /// </summary>
        private Lazy<IGlobalWindowManager> _lazyGlobalWindowManager;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="lazyGlobalWindowManager"></param>
        public PluginFinder(Lazy<IGlobalWindowManager> lazyGlobalWindowManager)
        {
            _lazyGlobalWindowManager = lazyGlobalWindowManager;
        }

        /// <summary>
        ///     Returns whether a cell view model has a plugin view model.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private bool HasPlugin(CellViewModelBase cell)
        {
            // The as-cast yields null for a cell that is not ICanShutdown, and the overload below
            // then answers false.
            return HasPlugin(cell as ICanShutdown);
        }

        /// <summary>
        ///     Returns whether a cell view model has a plugin view model.
        /// </summary>
        /// <param name="canShutdown"></param>
        /// <returns></returns>
        private bool HasPlugin(ICanShutdown canShutdown)
        {
            if (canShutdown == null)
                return false;

            return canShutdown.HasPlugin;
        }

        /// <summary>
        ///     Returns a cell view model if it has a plugin and is not in the process of shut down.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private ICanShutdown ExtractPlugins(ICanShutdown cell)
        {
            // Setting ShuttingDown here means a second extraction over the same cell skips it.
            // Only cells still in Normal status are returned, so no plugin is collected twice.
            if (HasPlugin(cell) && cell.ShutdownStatus == PhxShutdownStatus.Normal)
            {
                cell.ShutdownStatus = PhxShutdownStatus.ShuttingDown;
                return cell;
            }

            // A cell with no plugin also reaches this path and logs the same warning.
            Log.Warn("Cell has been or is shutting down.");
            return null;
        }

        /// <summary>
        ///     Returns a cell view model if it has a plugin and is not in the process of shut down.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private ICanShutdown ExtractPlugins(CellViewModelBase cell)
        {
            if (cell is ICanShutdown)
                return ExtractPlugins(cell as ICanShutdown);

            return null;
        }

        /// <summary>
        ///     Returns a list of cell view models that have plugins.
        /// </summary>
        /// <param name="cells"></param>
        /// <param name="plugins"></param>
        /// <returns></returns>
        private List<ICanShutdown> ExtractPlugins(IList<CellViewModelBase> cells, List<ICanShutdown> plugins)
        {
            // The shared plugins list is filled in place. Every overload returns that same
            // instance, so reassigning it in the caller does not change the result.
            foreach (var cell in cells)
            {
                var plugin = ExtractPlugins(cell);
                if (plugin != null)
                    plugins.Add(plugin);
            }

            return plugins;
        }

        /// <summary>
        ///     Returns a list of cell view models that have plugins.
        /// </summary>
        /// <param name="tvm"></param>
        /// <param name="plugins"></param>
        /// <returns></returns>
        private List<ICanShutdown> ExtractPlugins(TabViewModel tvm, List<ICanShutdown> plugins)
        {
            return ExtractPlugins(tvm.CellViewModels, plugins);
        }

        /// <summary>
        ///     Returns a list of cell view models that have plugins.
        /// </summary>
        /// <param name="tcvm"></param>
        /// <param name="plugins"></param>
        /// <returns></returns>
        private List<ICanShutdown> ExtractPlugins(TabContainerViewModelBase tcvm, List<ICanShutdown> plugins)
        {
            // Only TabViewModel tabs are searched. Other tab view model types in the container are
            // skipped.
            foreach (var tvm in tcvm.TabViewModels.OfType<TabViewModel>())
            {
                ExtractPlugins(tvm, plugins);
            }

            return plugins;
        }

        /// <summary>
        ///     Returns a list of cell view models that have plugins.
        /// </summary>
        /// <param name="twvm"></param>
        /// <param name="plugins"></param>
        /// <returns></returns>
        private List<ICanShutdown> ExtractPlugins(TabWindowViewModel twvm, List<ICanShutdown> plugins)
        {
            return ExtractPlugins(twvm.TabCVM, plugins);
        }

        /// <summary>
        ///     Retrieve the plugin cells within all opened TabWindows.
        /// </summary>
        /// <param name="plugins"></param>
        /// <returns></returns>
        private List<ICanShutdown> GetPluginCellsInOpenedWindows(List<ICanShutdown> plugins)
        {
            foreach (var twvm in GetDataContextForOpenWindows())
            {
                ExtractPlugins(twvm, plugins);
            }

            return plugins;
        }

        /// <summary>
        ///     Determines the type of shutdown request so it can properly extract all the plugins in that request.
        /// </summary>
        /// <param name="pluginContainer"></param>
        /// <returns></returns>
        public Task<IList<ICanShutdown>> ExtractPlugins<T>(T pluginContainer)
        {
            List<ICanShutdown> plugins = new List<ICanShutdown>();

            // A single ICanShutdown that has a plugin is checked before the container types. A
            // shutdown object that has no plugin falls through to the type checks and, unless it
            // is one of the listed types, ends in the ArgumentException.
            if (HasPlugin(pluginContainer as ICanShutdown)) // Handle single plugin.
            {
                var plugin = ExtractPlugins(pluginContainer as ICanShutdown);
                if (plugin != null)
                    plugins.Add(plugin);
            }
            else if (pluginContainer is List<CellViewModelBase>) //handle multiple plugins, typically in the same Tab.
            {
                // Only an exact List<CellViewModelBase> matches here. Other IList implementations
                // of cells fall through to the later branches.
                plugins = ExtractPlugins(pluginContainer as IList<CellViewModelBase>, plugins);
            }
            else if (pluginContainer is TabViewModel)
            {
                Log.Debug("Processing request to close a Tab View Model.");
                plugins = ExtractPlugins(pluginContainer as TabViewModel, plugins);
            }
            else if (pluginContainer is TabContainerViewModel)
            {
                Log.Debug("Processing request to close a TabContainerViewModel.");
                plugins = ExtractPlugins(pluginContainer as TabContainerViewModelBase, plugins);
            }
            else if (pluginContainer is TabWindowViewModel)
            {
                plugins = ExtractPlugins(pluginContainer as TabWindowViewModel, plugins);
            }
            else if (pluginContainer is List<Window>)
            {
                Log.Debug("Processing request to close a list of Windows");
            }
            else if (pluginContainer is IList
                     && (pluginContainer as IList).IsListOf(typeof(TabWindow)))
            {
                Log.Debug("Processing request to close a list of TabWindows");
                plugins = GetPluginCellsInOpenedWindows(plugins);
            }
            else if (pluginContainer is ShutdownOptions)
            {
                Log.Debug("Processing a request to Logout or Shutdown.");
                plugins = GetPluginCellsInOpenedWindows(plugins);
            }
            else
            {
                Log.Warn($"Invalid Shutdown Type.");
                throw new ArgumentException("Shutdown Object type is invalid.");
            }

            Log.DebugFormat("{0} plugins found.", plugins?.Count ?? 0);
            // The work runs synchronously; the Task only wraps an already finished result.
            return Task.FromResult((IList<ICanShutdown>) plugins);
        }


        /// <summary>
        ///     Determine whether any plugins are present in the current shutdown container: a single plugin, a list of cells, the
        ///     current tab, all tabs, the tabwindow or all tabwindows.
        /// </summary>
        /// <param name="pluginContainer"></param>
        /// <returns></returns>
        public Task<bool> AnyPlugins<T>(T pluginContainer)
        {
            // Unlike ExtractPlugins, this only reads HasPlugin and changes no ShutdownStatus, so
            // it can be called before extraction without side effects.
            return Task.FromResult(AnyPluginsInternal(pluginContainer));
        }

        private bool AnyPluginsInternal<T>(T pluginContainer)
        {
            if (HasPlugin(pluginContainer as ICanShutdown))
                return true;

            // A cell that reaches this point has no plugin. Stopping here keeps it from reaching
            // the exception at the end.
            if (pluginContainer is CellViewModelBase)
                return false;

            if (pluginContainer is List<CellViewModelBase>)
                return (pluginContainer as List<CellViewModelBase>).Any(x => HasPlugin(x));

            // Tabs are checked through their capabilities, so this also covers TabViewModelBase
            // types that ExtractPlugins rejects as invalid.
            if (pluginContainer is TabViewModelBase)
            {
                var tvm = pluginContainer as TabViewModelBase;
                if (tvm.Capabilities.Plugins.IsSupported)
                    return tvm.Capabilities.Plugins.ContainsPlugin();

                return tvm.Capabilities.Cells.IsSupported
                       && tvm.Capabilities.Cells.CellViewModels.Any(x => HasPlugin(x));
            }

            if (pluginContainer is TabContainerViewModel)
                return (pluginContainer as TabContainerViewModel).TabViewModels.OfType<TabViewModel>()
                    .Any(tvm => tvm.CellViewModels.Any(x => HasPlugin(x)));

            if (pluginContainer is TabWindowViewModel)
                return (pluginContainer as TabWindowViewModel).TabCVM.TabViewModels.OfType<TabViewModel>()
                    .Any(tvm => tvm.CellViewModels.Any(x => HasPlugin(x)));

            // Any IList that is not a list of TabWindows returns false here instead of throwing.
            if (pluginContainer is IList)
            {
                return (pluginContainer as IList).IsListOf(typeof(TabWindow)) && DoesPluginExistInOpenedWindow();
            }

            if (pluginContainer is ShutdownOptions)
            {
                return DoesPluginExistInOpenedWindow();
            }

            throw new ArgumentException("Shutdown Object type is invalid");
        }

        private bool DoesPluginExistInOpenedWindow()
        {
            return GetDataContextForOpenWindows().Any(wsvms =>
                wsvms.TabCVM.TabViewModels.OfType<TabViewModel>().Any(cvms => cvms.CellViewModels.Any(x => HasPlugin(x))));
        }

        /// <summary>
        ///     Returns a list of TabWindowViewModels that represent the data contexts of the opened TabWindows.
        /// </summary>
        private List<TabWindowViewModel> GetDataContextForOpenWindows()
        {
            // DataContext is read through DispatchIfNeeded because a window's properties must be
            // read on the thread that owns it. Windows whose DataContext is not a
            // TabWindowViewModel are dropped.
            return _lazyGlobalWindowManager.Value.GetOpenedWindows<TabWindow>()
                .Select(tabWindow =>
                    tabWindow.DispatchIfNeeded(() => tabWindow.DataContext as TabWindowViewModel))
                .Where(viewModel => viewModel != null).ToList();
        }
    }
}
