/*
 * Creates, connects and tears down decoder objects through a lazily created elnoVex.Tucson API,
 * passing itself to that API so it receives connection-lost, discovery and error callbacks. Remote
 * decoders are reached at a fixed port on each configuration's IP. The local decoder is reached on
 * loopback at a port taken from settings. AddDecoder sends a monitor either to a remote decoder,
 * built and brought up by AddTombstone, or to the local decoder's monitor list. Configuration is
 * the shared store, and each decoder is added to it only once setup reaches the required point.
 * Removal reverses setup: unlock, drop from Configuration, dispose, unregister from the API, then
 * drop the video event subscriber.
 */
using GalaSoft.MvvmLight.Messaging;
using elnoVex;
using elnoVex.Common;
using elnoVex.utils;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.Update;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Dranetia.Phoenix.UI.Tucson.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Status = elnoVex.utils.Status;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
  public class DecoderFactory : TucsonEventInterface, IDisposable, IDecoderFactory
  {
    /// <summary>
    /// System clock handed to each remote decoder; AddLocalDecoder passes
    /// NodaTime.SystemClock.Instance directly instead.
    /// </summary>
    private readonly NodaTime.IClock _clock;
    private readonly IVideoEventSubscriberFactory _videoEventSubscriberFactory;
    private readonly IDispatcher _dispatcher;

    /// <summary>
    /// Backing field for TucsonApi, filled on first access.
    /// </summary>
    private elnoVex.Tucson _tucsonApi;

    /// <summary>
    /// Shared by the Tucson API and every AddTombstone call; writes under a Decoder/elnoVex folder
    /// in common app data, keeping at most 20 files of 8192 KB each.
    /// </summary>
    private readonly LoggerUtil _logger = new LoggerUtil(new LoggingConfig
    {
      BaseName = "",
      Level = LoggerUtil.LoggerUtil_Level.INFO,
      Directory = Path.Combine(CommonDirectories.CommonAppDataFolder, "Decoder", "elnoVex"),
      LogToConsole = false,
      MaxFileNumber = 20,
      MaxFileSizeKB = 8192
    });

    /// <summary>
    /// The NtpChangedMessage registration means every later NTP change is pushed to all remote
    /// decoders in Configuration.Decoders.
    /// </summary>
    public DecoderFactory(ITucsonConfig configuration,
                          IMonitorManager monitorManager,
                          IVideoEventSubscriberFactory videoEventSubscriberFactory,
                          IDispatcher dispatcher)
    {
      _dispatcher = dispatcher;
      Configuration = configuration;
      MonitorManager = monitorManager;
      _clock = NodaTime.SystemClock.Instance;
      _videoEventSubscriberFactory = videoEventSubscriberFactory;

      Messenger.Default.Register<NtpChangedMessage>(this, ReceiveNtpChangedMessage);
    }

    /// <summary>
    /// Any access creates the API if needed, including the call from Dispose.
    /// </summary>
    private elnoVex.Tucson TucsonApi
    {
      get
      {
        return _tucsonApi ?? (_tucsonApi = new elnoVex.Tucson(this, _logger));
      }
    }

    protected IMonitorManager MonitorManager { get; }
    protected ITucsonConfig Configuration { get; }

    private int LocalSysPort
    {
      get
      {
        return Settings.Default.SysPort;
      }
    }

    /// <summary>
    /// Every remote decoder endpoint built by GetDecodersIpEndPoint uses this port.
    /// </summary>
    private int RemoteSysPort
    {
      get
      {
        return 43241;
      }
    }

    #region IDecoderFactory impl

    public virtual async Task AddDecoder(MonitorConfig config)
    {
      var monitor = config.Monitor;
      if (Configuration.Decoders.ContainsKey(monitor.Id))
      {
        Log.Warn($"An enhanced decoder already exists for monitor with ID '{monitor.Id}'. A new " + "instance will not be added.");
        return;
      }

      try
      {
        if (config.ConnectionOption == ConnectionOption.Decoder && config.IPAddress.ToString() != IPAddress.Loopback.ToString())
        {
          var decoderSysPort = GetDecodersIpEndPoint(config.IPAddress);
          Log.Info($"Adding decoder at IP {decoderSysPort.Address}, Port {decoderSysPort.Port}.");

          // Registers the endpoint with the Tucson API and returns the handle that later API
          // callbacks identify the decoder by.
          var tombstoneInterface = TucsonApi.AddTombstone(decoderSysPort, _logger);

          var decoder = await AddTombstone(config, monitor, tombstoneInterface, decoderSysPort.Address.ToString());

          // The handlers are attached only after AddTombstone finishes, so failures during setup
          // surface as exceptions rather than through DecoderError.
          decoder.Error += DecoderError;
          decoder.VideoAddError += Decoder_VideoAddError;

          // Moves the monitor off the local decoder so it is not attached to both a local and a
          // remote decoder.
          if (Configuration.LocalDecoder != null && Configuration.LocalDecoder.IsConnectedToMonitor(monitor))
          {
            Log.Debug($"Local decoder previously connected to monitor {monitor.Id}. Removing monitor from local decoder.");
            Configuration.LocalDecoder.Monitors.Remove(monitor);
          }
        }
        else if (Configuration.LocalDecoder != null && !Configuration.LocalDecoder.IsConnectedToMonitor(monitor))
        {
          Log.Debug($"Adding monitor {monitor.Id} to local decoder.");
          Configuration.LocalDecoder.Monitors?.Add(monitor);
        }

        config.ConnectionState = ConnectionState.Connected;
      }
      catch (NullReferenceException ex) // elnoVex.TucsonDecoder constructor can throw this error if it cannot find a valid decoder there.
      {
        // The wrapped exception names the decoder by its IP when one is set, otherwise by
        // DecoderId.
        config.ConnectionState = ConnectionState.FailedConnection;

        throw new DecoderConnectionException($"An error occured during TucsonApi.AddTombstone.", ex, config.IPAddress != null
          ? config.IPAddress.ToString()
          : config.DecoderId);
      }
      catch (DecoderApiVersionException deVerex)
      {
        // Passed on without wrapping, so callers can tell a version mismatch apart from other
        // connection failures.
        config.ConnectionState = ConnectionState.FailedConnection;
        throw deVerex;
      }
      catch (Exception ex)
      {
        config.ConnectionState = ConnectionState.FailedConnection;
        throw new DecoderConnectionException(string.Empty, ex, config.IPAddress != null
          ? config.IPAddress.ToString()
          : config.DecoderId);
      }
    }

    /// <summary>
    /// Looks up the subscriber created for the sending decoder and forwards the failed video and
    /// status; the resulting task is run rather than awaited, since this is an event handler.
    /// </summary>
    private void Decoder_VideoAddError(object sender, VideoEventArgs<Status> e)
    {
      _videoEventSubscriberFactory.Get(sender as DecoderBase)
        .OnVideoAddError(e.VideoInfo, e.Data).RunAsync();
    }

    /// <summary>
    /// Builds a remote Decoder and brings it up in a fixed order: connect, lock, read status, set
    /// FirmwareVersion, obtain the FTP password, run the updater, clear video and graphics using a
    /// fresh status, connect the desktop, then upload spinner graphics. Lock and decoder exceptions
    /// dispose the decoder and rethrow. The decoder reaches Configuration only after every step
    /// succeeds, so a failed attempt leaves no entry to block AddDecoder's duplicate check.
    /// </summary>
    private async Task<Decoder> AddTombstone(MonitorConfig config,
      Monitor monitor,
      TombstoneInterface tombstoneInterface,
      string ip)
    {
      var logger = new DecoderLogger(ip);
      var spinner = new DecoderSpinner(monitor, _dispatcher);
      var decoder = new Decoder(config,
        monitor,
        tombstoneInterface,
        _clock,
        ip,
        logger, spinner);

      Log.Info("Created enhanced decoder for " + ip + ".");

      // Create the video event subscriber before we connect to the decoder
      _videoEventSubscriberFactory.Create(decoder);

      decoder.StartTaskLoop();

      try
      {
        await decoder.Connect();

        await decoder.Lock();
        
        TombstoneStatus status = await decoder.GetStatus();
        // The firmware version is parsed from the SysVersion field of the status.
        decoder.FirmwareVersion = new TombstoneVersion(status.SysVersion);

        await decoder.TryUpdateFtpPassword();
        // Setup stops here when no usable FTP password was obtained, before the updater runs.
        if (!decoder.GetFtpPassword().HasValue())
        {
          throw new DecoderOperationException("No valid decoder FTP password was found");
        }

        var updater = new DecoderUpdater();
        await updater.Execute(decoder);

        // Status is read again after the updater, and this newer status is what
        // RemoveAllVideoAndGraphics receives.
        status = await decoder.GetStatus();
        await decoder.RemoveAllVideoAndGraphics(status);

        await decoder.DesktopConnect(Configuration.VncPassword);
        await decoder.UploadSpinnerGraphics();
      }
      catch (DecoderLockException ex)
      {
        Log.Error("Could not lock decoder", ex);
        decoder.Dispose();
        throw;
      }
      catch (DecoderException ex)
      {
        Log.Error("Problem connecting to decoder", ex);
        decoder.Dispose();
        throw;
      }

      Configuration.Add(decoder);
      return decoder;
    }

    /// <summary>
    /// Empty in the base class; AddLocalDecoder calls it only when this instance is a
    /// NoEnhancedDecoderFactory.
    /// </summary>
    protected virtual void AddLocalSecondaryMonitors() { }

    /// <summary>
    /// First throws InvalidOperationException if MonitorManager lists no primary monitor. The local
    /// decoder is added to Configuration before anything else runs. It is then started, its task
    /// loop begun, and its error handlers attached. The audio decoder and export decoder are
    /// created next. Only after all that does it connect and clear video and graphics; a
    /// DecoderException at that stage disposes it and rethrows.
    /// </summary>
    public async Task<DecoderBase> AddLocalDecoder()
    {
      var primaryMonitor = MonitorManager.Monitors.First(c => c.IsPrimary);
      var localInterface = new IPEndPoint(IPAddress.Loopback, LocalSysPort);

      var localIPString = IPAddress.Loopback.ToString();

      Log.Info($"Adding local decoder, IP={localIPString}, Port={LocalSysPort}");

      var tombstoneInterface = TucsonApi.AddTombstone(localInterface, _logger);

      var decoderLogger = new DecoderLogger(localIPString);

      var decoder = new LocalDecoder(primaryMonitor,
                                     tombstoneInterface,
                                     NodaTime.SystemClock.Instance,
                                     localIPString,
                                     decoderLogger);
      Log.Debug("Local decoder created.");
      //Add the decoder BEFORE creating the subscriber, because the subscriber needs the decoder
      //instance to exist in the decoders collection in the configuration.
      Configuration.Add(decoder);

      //If there are any 2nd monitors, the decoder should previously have been configured as a local decoder connecting to the primary monitor,
      //so we can add the other local monitors at this point, now that the Destination Manager has been loaded.
      if (this is NoEnhancedDecoderFactory)
      {
        AddLocalSecondaryMonitors();
      }

      decoder.StartUp();
      decoder.StartTaskLoop();
      // Local errors go to LocalDecoderError, which restarts the decoder instead of removing it.
      decoder.Error += LocalDecoderError;
      decoder.VideoAddError += Decoder_VideoAddError;

      //We only need to create an audio decoder the first time a decoder is added.
      IVideoEventSubscriber subscriber = AddAudioDecoder(decoder);

      // The export decoder is attached to the subscriber returned by the audio step.
      AddExportDecoder(decoder, subscriber);

      try
      {
        Log.Info("Connecting to local decoder.");

        await decoder.Connect();
        
        await decoder.RemoveAllVideoAndGraphics();
      }
      catch (DecoderException ex)
      {
        Log.DebugException(ex);
        decoder.Dispose();
        throw;
      }

      return decoder;
    }

    /// <summary>
    /// The audio decoder drives the local decoder's tombstone handle through a
    /// TombstoneAudioInterface, and one subscriber is created for the decoder and audio decoder
    /// together.
    /// </summary>
    private IVideoEventSubscriber AddAudioDecoder(DecoderBase decoder)
    {
      Log.Debug("Adding audio decoder.");
      var audioDecoder = new AudioDecoder(
                                    new TombstoneAudioInterface(decoder.GetTombstoneInterface()),
                                    new DecoderLogger(decoder.IP));

      IVideoEventSubscriber subscriber = _videoEventSubscriberFactory.Create(decoder, audioDecoder);

      Configuration.Add(audioDecoder);

      return subscriber;
    }

    /// <summary>
    /// The base version registers a NullExportDecoder so Configuration and the subscriber always
    /// hold an export decoder object.
    /// </summary>
    protected virtual void AddExportDecoder(DecoderBase decoder, IVideoEventSubscriber subscriber)
    {
      // only supported with SDAC, which adds its own implementation, so use null object version in base class
      var exportDecoder = new NullExportDecoder();
      Configuration.Add(exportDecoder);
      subscriber.ExportDecoder = exportDecoder;
    }

    /// <summary>
    /// A DecoderId equal to the loopback string only detaches the monitor from the local decoder.
    /// Otherwise the remote decoder is looked up by monitor Id, and a missing entry is logged and
    /// ignored.
    /// </summary>
    public async Task RemoveDecoder(MonitorConfig config, bool disconnectDesktop = false)
    {
      if (config.DecoderId == IPAddress.Loopback.ToString())
      {
        Log.Info($"Removing monitor with ID={config.Monitor.Id} from local decoder.");
        Configuration.LocalDecoder?.Monitors?.Remove(config.Monitor);
      }
      else
      {
        Log.Info($"Removing enhanced decoder for monitor with ID={config.Monitor.Id}.");
        Decoder decoder;
        var found = Configuration.Decoders.TryGetValue(config.Monitor.Id, out decoder);
        Log.Info($"Was enhanced decoder found for monitor with ID={config.Monitor.Id}?  {found}");
        if (found)
        {
          await RemoveDecoder(decoder, disconnectDesktop);
        }
      }

    }

    /// <summary>
    /// The tombstone handle is read before Dispose so it can still be passed to RemoveTombstone
    /// afterwards.
    /// </summary>
    private async Task RemoveDecoder(Decoder decoder, bool disconnectDesktop = false)
    {
      if (disconnectDesktop)
      {
        await decoder.DesktopDisconnect();
      }

      await decoder.Unlock();

      var monitorId = decoder.Monitor.Id;
      TombstoneInterface tombstoneInterface = decoder.GetTombstoneInterface();

      Configuration.Decoders.Remove(monitorId);
      decoder.Dispose();

      TucsonApi.RemoveTombstone(tombstoneInterface);
      _videoEventSubscriberFactory.Remove(decoder);
    }

    /// <summary>
    /// Finds a remote decoder by IP string. If none is registered, it runs the full AddTombstone
    /// setup against a blank Monitor just to get a connected, locked decoder. That decoder is then
    /// removed with a desktop disconnect.
    /// </summary>
    public virtual async Task DisconnectDecoder(MonitorConfig config)
    {
      var ipAddress = config.IPAddress.ToString();

      // The nullable cast makes FirstOrDefault return null on no match, instead of a default pair
      // with key 0 and a null value.
      var decoder = Configuration.Decoders.Where(d => d.Value.IP == ipAddress).Cast<KeyValuePair<int, Decoder>?>().FirstOrDefault();
      Decoder d;
      if (decoder.HasValue)
      {
        d = decoder.Value.Value;
      }
      else
      {
        var tombstoneInterface = TucsonApi.AddTombstone(GetDecodersIpEndPoint(config.IPAddress), _logger);
        var initialMonitor = new Monitor();

        d = await AddTombstone(config, initialMonitor, tombstoneInterface, ipAddress);
      }

      await RemoveDecoder(d, disconnectDesktop: true);

    }

    /// <summary>
    /// Only remote decoders are updated; the new server is passed as the first NTP server with the
    /// other two null, and both calls are started without awaiting.
    /// </summary>
    public void ReceiveNtpChangedMessage(NtpChangedMessage msg)
    {
      foreach (var value in Configuration.Decoders.Values)
      {
        value.SetNtpServers(msg.NtpServer, null, null).RunAsync();
        value.SetTimeZone().RunAsync();
      }
    }

    // On connection lost means the decoder is no longer responding to this api handle.
    // It doesn't neccessarily mean that we aren't connected to it anymore (but it could)
    public void OnConnectionLost(TombstoneInterface tombstoneInterface)
    {
      // decoder is null when the handle matches no remote decoder, so the log line then shows an
      // empty IP.
      Decoder decoder = Configuration.Decoders.Values.FirstOrDefault(d => d.Is(tombstoneInterface));

      Log.Debug("Decoder " + decoder?.IP + " connection lost");
    }

    public void OnDiscovered(TombstoneInterface tombstoneInterface)
    {
      Log.Debug("OnDiscovered was called.");
    }

    /// <summary>
    /// Forwards API-level error text to the UI as a DecoderErrorMessage over the default Messenger.
    /// </summary>
    public void OnError(string errmsg)
    {
      Log.DebugFormat1("Decoder error encountered: {0}", errmsg);

      var aboutArgs = new DecoderErrorMessage("The system encountered a decoder error.", errmsg);

      Messenger.Default.Send(aboutArgs);
    }

    /// <summary>
    /// A failing remote decoder is unhooked, removed by its monitor Id and disposed; the error
    /// message is sent even when the sender is not a Decoder.
    /// </summary>
    private void DecoderError(object sender, DecoderErrorEventArgs e)
    {
      var decoder = sender as Decoder;
      if (decoder != null)
      {
        decoder.Error -= DecoderError;
        Configuration.Decoders.Remove(decoder.Monitor.Id);
        decoder.Dispose();
      }

      Messenger.Default.Send(new DecoderErrorMessage("An error occured on decoder " + e.DecoderId + ".", e.ErrorMessage));
    }

    private void LocalDecoderError(object sender, DecoderErrorEventArgs e)
    {
      (sender as LocalDecoder)?.StartUp();
      Messenger.Default.Send(new DecoderErrorMessage("An error occured on decoder " + e.DecoderId + ".", e.ErrorMessage));
    }

    #endregion IDecoderFactory impl


    /// <summary>
    /// A remote decoder counts only if it serves the monitor and reports IsConnected. The local
    /// fallback checks only whether the monitor is in its list. A null Decoders collection is
    /// treated as no match.
    /// </summary>
    public bool IsDecoderConnected(int monitorId)
    {
      var isConnected = Configuration.Decoders?.Any(c => c.Value.IsConnectedToMonitor(monitorId) && c.Value.IsConnected) ?? false;
      if (!isConnected)
      {
        isConnected = Configuration.LocalDecoder?.IsConnectedToMonitor(monitorId) ?? false;
      }

      return isConnected;
    }

    /// 
    /// Issues a reboot command to the target monitor's decoder. Does nothing if the decoder cannot be found
    /// 
    public async Task RebootDecoder(MonitorConfig config)
    {
      if (config == null)
      {
        throw new ArgumentNullException(nameof(config));
      }

      Decoder decoder;

      if (Configuration.Decoders.TryGetValue(config.Monitor.Id, out decoder))
      {
        await decoder.Reboot();
      }
    }

    /// 
    /// Restores factory defaults on a decoder
    /// 
    public async Task RestoreDecoderDefaults(MonitorConfig config)
    {
      if (config == null)
      {
        throw new ArgumentNullException(nameof(config));
      }

      Decoder decoder;

      if (Configuration.Decoders.TryGetValue(config.Monitor.Id, out decoder))
      {
        await decoder.RestoreDefaults();
      }
    }

    /// <summary>
    /// Streams and graphics are cleared before the API is destructed. The local, audio and export
    /// decoders are then disposed, and finally the subscriber factory.
    /// </summary>
    public void Dispose()
    {
      Log.Debug("Disposing decoder factory.");
      RemoveAllStreamsAndGraphics();
      TucsonApi.Destruct();

      Configuration.LocalDecoder?.Dispose();
      Configuration.AudioDecoder?.Dispose();
      Configuration.ExportDecoder?.Dispose();
      _videoEventSubscriberFactory.Dispose();
    }

    public void RemoveAllStreamsAndGraphics()
    {
      Log.Debug("Removing all streams and graphics from local and enhanced decoders.");
      Configuration.AudioDecoder?.RemoveAllAudio(null);

      foreach (var decoder in Configuration.Decoders.Values)
      {
        decoder.RemoveAllVideoAndGraphics();
      }
      // just need to do this step on the local decoder because all video and graphics are on it.
      Configuration.LocalDecoder?.RemoveAllVideoAndGraphics();
    }

    /// <summary>
    /// A null address gives a null endpoint rather than an exception.
    /// </summary>
    private IPEndPoint GetDecodersIpEndPoint(IPAddress ipAddress)
    {
      if (ipAddress == null)
      {
        return null;
      }

      return new IPEndPoint(ipAddress, RemoteSysPort);
    }

    /// <summary>
    /// True when any monitor configuration is set to the Decoder option, whether or not a decoder
    /// is connected.
    /// </summary>
    public bool HasEnhancedDecoders
    {
      get
      {
        return Configuration.MonitorConfigurations.Any(p => p.ConnectionOption == ConnectionOption.Decoder);
      }
    }

    /// <summary>
    /// ToList takes a snapshot because each task switches its configuration to Direct while the
    /// query would still be filtering on that option. The removals run concurrently and the
    /// returned task completes when all finish.
    /// </summary>
    public Task RemoveAllEnhancedDecoders()
    {
      var tasks = new System.Collections.Generic.List<Task>();

      Configuration.MonitorConfigurations.Where(mc => mc.ConnectionOption == ConnectionOption.Decoder).ToList()
                   .ForEach(mc => { tasks.Add(RemoveEnhancedDecoderAndAddLocal(mc)); });

      return Task.WhenAll(tasks);
    }

    /// <summary>
    /// A configuration on Decoder is removed with a desktop disconnect and set to Direct.
    /// AddDecoder then takes the local branch and puts the monitor on the local decoder. Any
    /// exception is logged and dropped, so one failure neither faults Task.WhenAll nor stops the
    /// others.
    /// </summary>
    private async Task RemoveEnhancedDecoderAndAddLocal(MonitorConfig mc)
    {
      try
      {
        await RemoveDecoder(mc, disconnectDesktop: true);
        mc.ConnectionOption = ConnectionOption.Direct;
        await AddDecoder(mc);
      }
      catch (Exception ex)
      {
        //swallow for now... need to try all of these, even if one has errors.
        Log.DebugException(ex);
      }
    }
  }
}
