/*
 * Keeps an observable list of systems in step with a monitor's change notifications and exposes a
 * selected system that raises PropertyChanged. Start subscribes to the monitor before starting it,
 * and Stop unsubscribes before stopping it. Change notifications are handed to the dispatcher of
 * the constructing thread, so AllSystems is only modified there. FirstAddLastRemove reports the
 * list becoming non-empty, with its first system, or becoming empty, with null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using Dranetia.Phoenix.EventViewer.Services.PluginHost;
using Dranetia.Phoenix.EventViewer.Services.PluginHost.Types;
using Dranetia.Phoenix.EventViewer.Services.SystemMgr.Types;
using Dranetia.Phoenix.EventViewer.Services.SysMonitor;
using Dranetia.Phoenix.EventViewer.Services.SysMonitor.Types;

namespace Dranetia.Phoenix.EventViewer.Services.SystemMgr
{
    internal class SystemMgr : ISystemMgr, INotifyPropertyChanged
    {
        #region Members

        private readonly Dispatcher _dispatcher;
        private readonly ISysMonitor _sysMonitor;
        private readonly IPluginHost _pluginHost;
        private ISystemInfo _selectedSystem;

        #endregion Members

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ISystemInfo> FirstAddLastRemove;

        #endregion Events

        #region Properties

        public ObservableCollection<ISystemInfo> AllSystems { get; private set; }

        #endregion Properties

        #region Constructor

        public SystemMgr(ISysMonitor sysMonitor, IPluginHost pluginHost)
        {
            // Captures the dispatcher of the constructing thread, so the instance should be built
            // on the thread that owns any bindings to AllSystems.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _sysMonitor = sysMonitor;
            _pluginHost = pluginHost;
            AllSystems = new ObservableCollection<ISystemInfo>();
        }

        #endregion Constructor

        #region Private Methods

        private void SysMonitor_OnSystemsChanged(object sender, SystemChangedArgs e)
        {
            if (!_dispatcher.CheckAccess())
            {
                // Queues this same handler with the same arguments on the dispatcher thread;
                // batches are then applied in the order they were queued.
                _dispatcher.BeginInvoke((Action)(() => { SysMonitor_OnSystemsChanged(sender, e); }));
                return;
            }

            // Count taken before the batch is applied, to detect transitions. Example: 0 before,
            // two added, none removed gives 2, so the event fires with the first; 0 before, A
            // added and A removed leaves 0, so no event fires.
            int listCount = AllSystems.Count;
            foreach (var add in e.AddedSystems)
            {
                AllSystems.Add(add);
            }

            foreach (var remove in e.RemovedSystems)
            {
                // A system that is not in the list is ignored by Remove.
                AllSystems.Remove(remove);
            }

            if (listCount == 0 && AllSystems.Count > 0)
            {
                FirstAddLastRemove.Invoke(this, AllSystems.First());
            }
            else if (listCount > 0 && AllSystems.Count == 0)
            {
                FirstAddLastRemove.Invoke(this, null);
            }
        }

        #endregion Private Methods

        #region Properties

        public ISystemInfo SelectedSystem
        {
            get { return _selectedSystem; }
            set { Set(ref _selectedSystem, value); }
        }

        /// <summary>
        /// Read straight from the monitor; no PropertyChanged is raised when it changes.
        /// </summary>
        public bool IsRunning => _sysMonitor.IsRunning;

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Raises PropertyChanged when the stored value is null or differs by Equals. Assigning the
        /// same non-null system twice raises once, but assigning null over null raises every time.
        /// </summary>
        private void Set<T>(ref T variable, T value, [CallerMemberName] string propertyName = "")
        {
            if (variable == null || !variable.Equals(value))
            {
                variable = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Private Methods

        #region Public Methods

        public async Task Start()
        {
            // Subscribing first means changes raised while the monitor starts reach the handler.
            _sysMonitor.OnSystemsChanged += SysMonitor_OnSystemsChanged;
            await _sysMonitor.Start();
        }

        public async Task Stop()
        {
            // AllSystems keeps its current contents after stopping; nothing clears it.
            _sysMonitor.OnSystemsChanged -= SysMonitor_OnSystemsChanged;
            await _sysMonitor.Stop();
        }

        #endregion Public Methods
    }
}
