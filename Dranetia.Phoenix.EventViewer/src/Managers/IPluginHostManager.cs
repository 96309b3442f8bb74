/*
 * Defines the contract between the event viewer and the plugin host that loads it. It carries
 * shared references and stored connection settings, starts background loading and updates the
 * live-event filter. It also covers requests back to the host: starting camera streams, closing,
 * drag-and-drop registration and listing connected systems.
 */
using Dranetia.Phoenix.EventViewer.PluginAPI;
using Dranetia.Phoenix.EventViewer.Utilities;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.PluginHostInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.EventViewer.Managers
{
    public interface IPluginHostManager
    {
        Plugin EVPlugin { get; set; }
        string AuthTokenStore { get; set; }
        string BaseURIStore { get; set; }
        IHost TheHost { get; set; }
        Task StartBackgroundLoading();
        void UpdateCurrentFilter(bool ignoreIncomingEvents);
        MainViewModel TheMainViewModel { get; set; }
        bool IsSerenity { get; }
        void InitiateStreams(List<string> cameraList);
        void RequestClose();
        void RegisterForDragDrop(bool send);

        List<SystemInfo> GetConnectedSystems();
    }
}
