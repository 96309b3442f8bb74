/*
 * The contract for the application model of the map UI, which raises property changes. It exposes
 * the loading state and the layers-panel flag, and takes the system base URI and auth token. It
 * accepts joystick data and camera-centering requests, and offers observable streams of joystick
 * data and camera resource ids. It launches content and checks whether a numbered camera is on
 * screen, keeps disposables to release on exit, and exits asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using VxMap.VxAPI.Models;
using VxMap.Business;
using Dranetia.Serenity.Interfaces;
using EsriImpl.Controls;
using DataTypes.Constants;
using System.Reactive.Subjects;
using VxMap.UI.Infrastructure.Results;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Interfaces;
using System.Reactive.Disposables;
using System.ComponentModel;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace VxMap.UI.Infrastructure
{
    public interface IApplicationModel : INotifyPropertyChanged
    {
        bool IsLoading { get; }
        bool ShowLayersPanel { get; set; }
        void EnsureDisposeOnExit(IDisposable disposable);
        void HandleJoystickData(JoystickData data);
        void SetSystemInfo(string baseUri, string authToken);

        void CenterMapOnCamera(string resourceId);
        IObservable<string> CenterOnCamera { get; }
        IObservable<JoystickData> JoystickData { get; }

        void LaunchContentById(string dataSourceId);
        void LaunchContent(List<LaunchContent> launchContents);
        bool IsCameraOnScreen(int number);

        Task Exit();
    }
}
