/*
 * Holds app-wide UI state and actions: a loading flag, a layers-panel toggle, two Rx subjects that
 * broadcast camera-centering requests and joystick input, and calls passed through to the host's
 * camera-launch interface. Disposables registered through EnsureDisposeOnExit go into a concurrent
 * bag and are disposed when the WPF Application raises Exit. Exit completes the centering stream,
 * saves settings only for an authenticated session, and then shuts the application down on its
 * dispatcher, which in turn triggers that disposal pass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;

using Common.Logging;
using Common.Schedulers;
using Common.ViewModel;
using Dranetia.Phoenix.Common;

using DataTypes.Constants;
using Dranetia.Phoenix.PluginHostInterfaces;
using Prism.Events;

using VxMap.API.Util;
using VxMap.Business.Models;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;

namespace VxMap.UI.Infrastructure
{
    internal class ApplicationModel : NotifyPropertyChangedBase, IApplicationModel
    {
        public ApplicationModel(
            AuthModel authModel,
            IEventAggregator aggregator,
            IInputSimulator inputSimulator,
            Lazy<SettingsManager> settingsManager,
            ISchedulers schedulers,
            Lazy<IHostEntry> hostEntry,
            ILogger logger)
        {
            _authModel = authModel;

            // The concurrent bag accepts registrations from any thread without a lock; items are
            // never removed, only enumerated by the exit handler.
            _disposables = new ConcurrentBag<IDisposable>();
            _aggregator = aggregator;
            _inputSimulator = inputSimulator;
            _settingsManager = settingsManager;
            _schedulers = schedulers;
            _hostEntry = hostEntry;
            _logger = logger;
            _selectedMap = Maybe<MapModel>.None;
            _centerOnCamera = new Subject<string>();
            _joystickData = new Subject<JoystickData>();

            // The Application property initializer runs before this body, so Application.Current
            // is already captured when the Exit handler is attached.
            Application.Exit += Application_Exit;
        }

        private Application Application { get; } = Application.Current;

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // The bag's enumeration order is unspecified; an exception from one Dispose ends the
            // loop, and the remaining items are not disposed.
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            private set => Set(ref _isLoading, value);
        }
        private bool _isLoading;

        public bool ShowLayersPanel
        {
            get => _showLayersPanel;
            set => Set(ref _showLayersPanel, value);
        }
        private bool _showLayersPanel;

        /// <summary>
        /// Only the IObservable side is exposed; values are pushed through CenterMapOnCamera.
        /// </summary>
        public IObservable<string> CenterOnCamera => _centerOnCamera;

        public IObservable<JoystickData> JoystickData => _joystickData;

        public void EnsureDisposeOnExit(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        /// <summary>
        /// Errors from saving settings are logged and swallowed, and the finally block makes
        /// shutdown run even if completing the subject or the auth check throws.
        /// </summary>
        public async Task Exit()
        {
            try
            {
                // Completing first tells centering subscribers that no more requests will come; a
                // later OnNext on a completed Rx Subject is ignored.
                _centerOnCamera.OnCompleted();
                // Settings are written only for an authenticated session; otherwise the skip is
                // only logged.
                if (_authModel.IsAuthenticated)
                {
                    try
                    {
                        await _settingsManager.Value.PersistSettings();
                    }
                    catch (Exception ex)
                    {
                        _logger.Log("Error saving settings.", ex);
                    }
                }
                else
                {
                    _logger.Log("IsAutheticated=false, settings not saved.");
                }
            }
            finally
            {
                // Shutdown has to run on the UI thread, so it is marshalled through the
                // dispatcher; it raises Application.Exit, which runs the disposal loop.
                await Application.Dispatcher.InvokeAsync(() => Application.Shutdown());
            }
        }

        public void HandleJoystickData(JoystickData data)
        {
            try
            {
                // Subscribers run synchronously inside OnNext, so an exception thrown by any of
                // them lands in this catch.
                _joystickData.OnNext(data);
            }
            catch (Exception ex)
            {
                // Once OnError is called the Subject is terminated, and later joystick data
                // reaches no subscriber.
                _joystickData.OnError(ex);
            }
        }

        public void SetSystemInfo(string baseUri, string authToken)
        {
            _logger.Log("Setting system info.");
            // new Uri throws for a null, relative or malformed baseUri before the stored token is
            // touched.
            _authModel.HostBase = new Uri(baseUri);
            // Clearing first replaces any earlier token instead of appending to it.
            _authModel.AuthToken.Clear();
            // Copy the string to a char array so that it goes in as secure.
            foreach (var c in authToken)
            {
                _authModel.AuthToken.AppendChar(c);
            }
        }

        public void CenterMapOnCamera(string resourceId)
        {
            try
            {
                _centerOnCamera.OnNext(resourceId);
            }
            catch (Exception ex)
            {
                _centerOnCamera.OnError(ex);
            }
        }

        public void LaunchContentById(string dataSourceId)
        {
            // The host entry is created on first use; the null-conditional skips the call if it
            // resolves to null.
            _hostEntry.Value?.LaunchCameraById(dataSourceId);
        }

        public bool IsCameraOnScreen(int number)
        {
            // Reports false when no host entry is available.
            return _hostEntry.Value?.IsCameraOnScreen(number) ?? false;
        }

        public void LaunchContent(List<LaunchContent> launchContents)
        {
            _hostEntry?.Value.LaunchContent(launchContents);
        }

        private readonly object _gate = new object();
        private readonly ConcurrentBag<IDisposable> _disposables;

        private readonly AuthModel _authModel;
        private readonly IEventAggregator _aggregator;
        private readonly IInputSimulator _inputSimulator;
        private readonly Lazy<SettingsManager> _settingsManager;
        private readonly ISchedulers _schedulers;
        private readonly ISubject<string> _centerOnCamera;
        private readonly ISubject<JoystickData> _joystickData;
        private readonly Lazy<IHostEntry> _hostEntry;
        private readonly ILogger _logger;

        private Maybe<MapModel> _selectedMap;
    }
}
