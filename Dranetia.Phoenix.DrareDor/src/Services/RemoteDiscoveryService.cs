/*
 * Tracks the remote discovery state of the selected site and passes it on to registered
 * IWantDiscoveryUpdates observers. On construction and on each SelectedSiteChangedMessage, a
 * SignalThread runs EnsureConnected. EnsureConnected drops the old subscriptions and checks
 * authentication and server support. If both pass, it opens an event listener for four discovery
 * situations plus a two-second poller. The discovery_started event sets _isPolling, and the poller
 * fetches the model only while that flag holds, pushing each result to observers. Every fetch
 * recomputes _isPolling and the cached model, and ConnectingTask reports how the latest connection
 * attempt ended.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services
{
internal class RemoteDiscoveryService : IRemoteDiscoveryService, IDisposable
{
    /// <summary>
    /// Period of the polling timer; ticks are still dropped unless _isPolling is true.
    /// </summary>
    internal static readonly TimeSpan POLLING_INTERVAL = TimeSpan.FromSeconds(2);

    /// <summary>
    /// Passed to ListenForEvents as the server-side filter; each entry matches one case in
    /// OnEventReceived.
    /// </summary>
    private static readonly ISet<string> SITUATIONS_OF_INTEREST = new HashSet<string>
        {
            "system/discovery_started",
			"system/discovery_completed",
			"system/discovery_initialization_started",
			"system/discovery_initialization_completed"
		};

    private readonly ISerenityEventService _serenityEventService;
    private readonly ISerenityClientService _serenityClientService;

    private readonly ISchedulerFactory _schedulerFactory;
    /// <summary>
    /// Both the polling timer and the fetch requests in SetupDiscoveryPollingSubscription are
    /// scheduled on this scheduler.
    /// </summary>
    private readonly IScheduler _scheduler;
    /// <summary>
    /// Runs EnsureConnected whenever Signal is called, first from the constructor and then on every
    /// site change.
    /// </summary>
    private readonly SignalThread _connector;

    /// <summary>
    /// Returned by GetDiscoverModel(allowCache: true) and overwritten by every fetch, including
    /// with null; cleared on site change.
    /// </summary>
    private DiscoverModel _latestDiscoverModel;
    /// <summary>
    /// Gate for the poller: set by the discovery_started event, and recomputed from
    /// IsDiscovering/IsInitializing after each fetch.
    /// </summary>
    private bool _isPolling;

    /// <summary>
    /// A set, so subscribing the same observer twice has no extra effect; all access goes through
    /// _observersLockObject.
    /// </summary>
    private readonly ISet<IWantDiscoveryUpdates> _observers = new HashSet<IWantDiscoveryUpdates>();
    private readonly object _observersLockObject = new object();

    /// <summary>
    /// Holds the event and poll subscriptions for the current site together, or Disposable.Empty
    /// when none are open.
    /// </summary>
    private IDisposable _connectedDisposable = Disposable.Empty;
    /// <summary>
    /// Replaced on each site change, so ConnectingTask must be read again afterwards to observe the
    /// new attempt.
    /// </summary>
    private TaskCompletionSource<Unit> _connectingTcs = new TaskCompletionSource<Unit>();

    public RemoteDiscoveryService(ISerenityEventService serenityEventService, ISerenityClientService serenityClientService, ISchedulerFactory schedulerFactory, IMessenger messenger)
    {
        if (messenger == null)
        {
            throw new ArgumentNullException(nameof(messenger));
        }

        _serenityEventService = serenityEventService ?? throw new ArgumentNullException(nameof(serenityEventService));
        _serenityClientService = serenityClientService ?? throw new ArgumentNullException(nameof(serenityClientService));

        _schedulerFactory = schedulerFactory;
        _scheduler = schedulerFactory.GetEventLoopScheduler("RemoteDiscoveryService");

        // The thread is started before the messenger registration so that a site-change Signal
        // always has a running thread to wake.
        this._connector = new SignalThread(() => EnsureConnected());
        this._connector.Start();

        messenger.Register<SelectedSiteChangedMessage>(this, this.OnSelectedSiteChanged);
        // Requests the first connection attempt for whatever site is current at construction.
        this._connector.Signal();
    }

    public Task ConnectingTask => this._connectingTcs.Task;

    /// <summary>
    /// Subscribes a class to receive notifications of when the server discover service is in an idle enumerating or discovery state.
    /// </summary>
    ///
    public void SubscribeToDiscoverChanges(IWantDiscoveryUpdates observer)
    {
        if (observer == null)
        {
            throw new ArgumentNullException(nameof(observer));
        }
        lock (_observersLockObject)
        {
            _observers.Add(observer);
        }
    }

    /// <summary>
    /// Unsubscribes a class "Notify Container"
    /// </summary>
    ///
    public void UnsubscribeToDiscoverChanges(IWantDiscoveryUpdates observer)
    {
        if (observer == null)
        {
            throw new ArgumentNullException(nameof(observer));
        }
        lock (_observersLockObject)
        {
            _observers.Remove(observer);
        }
    }

    /// <summary>
    /// With allowCache and a cached model the result completes at once with no server call;
    /// otherwise the model is fetched, which also refreshes _isPolling and the cache.
    /// </summary>
    public Task<DiscoverModel> GetDiscoverModel(bool allowCache = false)
    {
        if (allowCache && this._latestDiscoverModel != null)
        {
            return Task.FromResult(this._latestDiscoverModel);
        }

        return this.GetDiscoverModelInternal();
    }

    private async Task<DiscoverModel> GetDiscoverModelInternal()
    {
        var discoverModel = await _serenityClientService.GetDiscoverModel();

        // A null model counts as not discovering, so polling pauses until a later
        // discovery_started event or a fetch reporting activity.
        _isPolling = discoverModel?.IsDiscovering == true || (discoverModel?.IsInitializing ?? false);
        return this._latestDiscoverModel = discoverModel;
    }

    /// <summary>
    /// Invoked by the event listener. The three other situations only notify observers. They leave
    /// _isPolling alone, and the next poll result decides when polling stops.
    /// </summary>
    private void OnEventReceived(ISerEvent serEvent)
    {
        if (serEvent == null)
        {
            Log.Warn("On event called with null event.");
            return;
        }

        switch (serEvent.Situation_Type)
        {
            case "system/discovery_started":
                Log.Debug("Discovery started.");
                this._isPolling = true;
                NotifyObserversDiscoveryStarted();
                break;

            case "system/discovery_completed":
                Log.Debug("Discovery completed.");
                NotifyObserversDiscoveryScanCompleted();
                break;

            case "system/discovery_initialization_started":
                Log.Debug("Discovery initialization started.");
                NotifyObserversDiscoveryInitializationStarted();
                break;

            case "system/discovery_initialization_completed":
                Log.Debug("Discovery initialization completed.");
                NotifyObserversInitializationCompleted();
                break;
        }
    }

    /// <summary>
    /// Fetches a fresh model when the event connection opens, so _isPolling reflects the server
    /// state even if discovery began before the listener existed.
    /// </summary>
    private void OnConnected()
    {
        this.GetDiscoverModel().RunAsync();
    }

    /// <summary>
    /// Tears down the old site's subscriptions and cache before reconnecting. The new
    /// TaskCompletionSource is created before Signal, so the coming EnsureConnected run completes
    /// it rather than the cancelled one.
    /// </summary>
    private void OnSelectedSiteChanged(SelectedSiteChangedMessage obj)
    {
        this._connectedDisposable.Dispose();
        this._connectedDisposable = Disposable.Empty;
        this._latestDiscoverModel = null;

        if (!this._connectingTcs.Task.IsCompleted)
        {
            this._connectingTcs.TrySetCanceled();
        }
        this._connectingTcs = new TaskCompletionSource<Unit>();

        this._connector.Signal();
    }

    /// <summary>
    /// Remote discovery needs an authenticated client and server support; IsDiscoverySuported is
    /// only queried once authentication holds.
    /// </summary>
    private async Task EnsureConnected()
    {
        try
        {
            this._connectedDisposable.Dispose();

            var isRemoteDiscoveryEnabled = this._serenityClientService.IsAuthenticated;
            if (isRemoteDiscoveryEnabled)
            {
                isRemoteDiscoveryEnabled = await this._serenityClientService.IsDiscoverySuported();
            }

            if (isRemoteDiscoveryEnabled)
            {
                Log.Info("Site does support remote discovery. Creating event listeners.");
                var eventSubscription = _serenityEventService.ListenForEvents(
                    RemoteDiscoveryService.SITUATIONS_OF_INTEREST,
                    this.OnEventReceived,
                    this.OnConnected);

                var pollSubscription = SetupDiscoveryPollingSubscription();
                // Combined so one Dispose stops both the listener and the poller.
                this._connectedDisposable = new CompositeDisposable(eventSubscription, pollSubscription);
            }
            else
            {
                Log.Info("Site does not support remote discovery.");
                this._connectedDisposable = Disposable.Empty;
            }

            // TrySet is used because a site change may already have cancelled this source.
            this._connectingTcs.TrySetResult(Unit.Default);
        }
        catch (Exception e)
        {
            // Errors fault ConnectingTask instead of propagating out of the SignalThread callback.
            Log.DebugException("Error setting up poller for discovery resource.", e);
            this._connectingTcs.TrySetException(e);
        }
    }

    /// <summary>
    /// Callbacks iterate a copy taken under the lock, so they run outside the lock and may
    /// subscribe or unsubscribe without disturbing the enumeration.
    /// </summary>
    private List<IWantDiscoveryUpdates> GetObserversSnapshot()
    {
        lock (_observersLockObject)
        {
            return new List<IWantDiscoveryUpdates>(this._observers);
        }
    }

    private void NotifyListenersDiscoveryModelChanged(DiscoverModel model)
    {
        foreach (var observer in this.GetObserversSnapshot())
        {
            observer.OnDiscoveryStatusChange(model);
        }
    }

    private void NotifyObserversDiscoveryStarted()
    {
        foreach (var observer in this.GetObserversSnapshot())
        {
            observer.OnDiscoveryStarted();
        }
    }

    private void NotifyObserversInitializationCompleted()
    {
        foreach (var observer in this.GetObserversSnapshot())
        {
            observer.OnInitializationCompleted();
        }
    }

    private void NotifyObserversDiscoveryInitializationStarted()
    {
        foreach (var observer in this.GetObserversSnapshot())
        {
            observer.OnInitializationStarted();
        }
    }

    private void NotifyObserversDiscoveryScanCompleted()
    {
        foreach (var observer in this.GetObserversSnapshot())
        {
            observer.OnDiscoveryScanCompleted();
        }
    }

    /// <summary>
    /// Each tick that passes the _isPolling filter is mapped by SelectMany to a new subscription of
    /// the cold FromAsync request, so every tick performs one fetch. The fetch also updates
    /// _isPolling, so the poller stops itself once the server reports idle.
    /// </summary>
    private IDisposable SetupDiscoveryPollingSubscription()
    {
        Log.Debug("Begin polling for discovery object.");

        // Captured by the TakeWhile and set by the returned disposable; the timer sequence ends at
        // its next tick after that.
        bool shouldShutdown = false;

        var timer = Observable.Interval(POLLING_INTERVAL, _scheduler)
            .TakeWhile(_ => !shouldShutdown)
            .Where(_ => this._isPolling);

        var request = Observable.FromAsync(async (cts) =>
        {
            try
            {
                return await this.GetDiscoverModelInternal();
            }
            catch (Exception e)
            {
                Log.DebugException("Exception thrown while polling for discover model. Returning empty model.", e);
                // The stream gets a model with null content instead of an error, so one failed
                // request doesn't end polling; observers still receive it.
                return new DiscoverModel(null);
            }
        }, this._scheduler);

        var pollingDisposable = timer.SelectMany(_ => request).Subscribe(this.NotifyListenersDiscoveryModelChanged);

        // Disposing sets the shutdown flag and then disposes the subscription.
        return Disposable.Create(() =>
        {
            shouldShutdown = true;
            pollingDisposable.Dispose();
        });
    }

    /// <summary>
    /// Stops the current subscriptions and forgets all observers.
    /// </summary>
    public void Dispose()
    {
        this._connectedDisposable.Dispose();
        this._connectedDisposable = Disposable.Empty;
        lock (_observersLockObject)
        {
            this._observers.Clear();
        }
    }
}
}
