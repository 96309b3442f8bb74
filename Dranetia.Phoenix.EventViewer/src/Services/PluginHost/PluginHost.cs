/*
 * Wraps a host object and forwards calls to three optional services that SetHost fetches from it.
 * Until SetHost succeeds, or if a service is not obtained, the matching members do nothing, return
 * null, or return an empty list. GetConnectedSystems runs the blocking query on a thread-pool
 * thread and wraps each result in Types.SystemInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Practices.ServiceLocation;
using Dranetia.Phoenix.EventViewer.Services.PluginHost.Types;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Dranetia.Phoenix.EventViewer.Services.PluginHost
{
    internal class PluginHost : IPluginHost
    {
        #region Members

        private IHost _host;
        private IOCCHost1 _host1;
        private IOCCHostSerenity _serenity;
        private IOCCHostRegisterForDragDrop _dragDrop;

        #endregion Members

        #region Constructor

        public PluginHost()
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Null when no IOCCHostSerenity service was obtained; BaseUri behaves the same way.
        /// </summary>
        public string AuthToken => _serenity?.GetAuthToken();
        public string BaseUri => _serenity?.GetBaseURI();

        #endregion Properties

        #region Public Methods

        public void SetHost(IHost host)
        {
            // A null host leaves any earlier host and its services in place rather than clearing
            // them.
            if (host == null)
            {
                return;
            }

            _host = host;
            _host1 = _host?.GetService<IOCCHost1>();
            _serenity = _host?.GetService<IOCCHostSerenity>();
            _dragDrop = _host?.GetService<IOCCHostRegisterForDragDrop>();
        }

        public async Task<List<ISystemInfo>> GetConnectedSystems()
        {
            var connectedSystems = new List<ISystemInfo>();

            if (_serenity == null)
            {
                return connectedSystems;
            }

            // Task.Run keeps the synchronous service call off the awaiting thread, such as a UI
            // thread.
            var systems = await Task.Run(() => _serenity.GetConnectedSystems());
            foreach (var system in systems)
            {
                connectedSystems.Add(new Types.SystemInfo(system));
            }
            
            return connectedSystems;
        }
        
        public void InitiateStreams(List<string> cameraList)
        {
            _host1?.InitiateStreams(cameraList);
        }

        public void RequestClose()
        {
            _host?.RequestClose();
        }

        public void Register()
        {
            _dragDrop?.RegisterForDragDrop(true);
        }

        #endregion Public Methods
    }
}
