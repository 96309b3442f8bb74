/*
 * Backs a window that edits the settings of one or more configurable devices. Given setting
 * groups, it deep-copies them, locks the settings that can't be multi-edited when several devices
 * are selected, and resets dirty tracking; given no groups and a single device, it reads that
 * device's config through a ConfigLoader instead. On save it splits the changed values by their
 * SaveMethod and sends each batch through the client service. It collects the failed device ids
 * for an error dialog, runs driver-type changes inside a process window, and broadcasts a
 * RefreshConfiguration message. Cleanup disposes the loader, after which device loads return at
 * once.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
  public class DeviceSettingsEditorWindowViewModel : CommonViewModelBase
  {
    private readonly IGlobalWindowManager _windowMgr;
    private readonly Dranetia.Phoenix.DrareDor.Services.IClientService _clientService;
    private readonly ISchedulerFactory _schedulerFactory;
    private readonly IAppResourceHelper _iconHelper;
    private readonly IMessenger _messenger;
    /// <summary>
    /// The editable copy bound to the view; it is replaced when a device load finishes.
    /// </summary>
    private IList<DeviceSettingGroupModel> _settingGroups;
    private readonly IList<ICanConfig> _devices;
    private string _title;
    /// <summary>
    /// Owned by this view model and disposed in Cleanup; a null value makes LoadConfigFromDevice
    /// skip its work.
    /// </summary>
    private ConfigLoader _configLoader;
    private bool _isLoading;

    /// <summary>
    /// Milliseconds the driver success confirmation stays up, so 3000 gives three seconds.
    /// </summary>
    private const int AUTODISMISS_CONFIRMATION_DURATION = 3000;
    private const int ERROR_DIALOG_WIDTH = 440;

    /// <summary>
    /// Exactly one of two paths fills the settings: supplied groups win; otherwise a single device
    /// triggers a load. With no groups and zero or several devices, nothing is loaded and
    /// SettingGroups stays null.
    /// </summary>
    public DeviceSettingsEditorWindowViewModel(IGlobalWindowManager windowMgr, IClientService clientService,
      IDispatcher dispatcher, ISchedulerFactory schedulerFactory, IList<DeviceSettingGroupModel> settingGroups, 
      IList<ICanConfig> devices, IAppEnvironment appEnvironment, ICacheManager cacheManager, IDriverListManager driverManager, IAppResourceHelper appResourceHelper, IMessenger messenger, IClientServiceRouter clientServiceRouter)
    {
      _windowMgr = windowMgr;
      _clientService = clientService;
      _configLoader = new ConfigLoader(_clientService, dispatcher, appEnvironment, cacheManager, driverManager, clientServiceRouter);
      _devices = devices;
      _schedulerFactory = schedulerFactory;
      _iconHelper = appResourceHelper;
      _messenger = messenger;
      SaveCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);

      if (settingGroups != null)
      {
        // Create a copy of the view model passed in so that canceling will have no ill effects.
        _settingGroups = settingGroups.Copy<IList<DeviceSettingGroupModel>>();
        // This runs on the copy, so the caller's groups keep their original schema flags and save
        // methods even after a cancel.
        HandleNonMultiEditSettings();
        // Populate all existing values into the view.
        Reset();
      }
      else if (devices != null && devices.Count() == 1)
      {
        // Load config from a device that doesn't not have cached device information (note: this should never happen since all currently inventoried devices should always have config cache data.)
        LoadConfigFromDevice(devices.FirstOrDefault()).RunAsync();
      }
    }

    /// <summary>
    /// Always takes the device-load path, because it passes null groups and a one-item device list.
    /// </summary>
    public DeviceSettingsEditorWindowViewModel(IGlobalWindowManager windowMgr, IClientService clientService, IDispatcher dispatcher, 
      ISchedulerFactory schedulerFactory, ICanConfig device, IAppEnvironment appEnvironment, ICacheManager cacheManager, IDriverListManager driverManager, IAppResourceHelper appResourceHelper, IMessenger messenger, IClientServiceRouter clientServiceRouter)
      : this(windowMgr, clientService, dispatcher, schedulerFactory, null, new List<ICanConfig> { device }, appEnvironment, cacheManager, driverManager, appResourceHelper, messenger, clientServiceRouter)
    {
    }

    public override void Cleanup()
    {
      base.Cleanup();
      if (_configLoader != null)
      {
        _configLoader.Dispose();
        _configLoader = null;
      }
    }

    /// <summary>
    /// Reads the device's config with caching disabled, copies the resulting groups, and publishes
    /// them through SettingGroups so the view is notified. It then resets dirty state so the fresh
    /// values count as the originals.
    /// </summary>
    private async Task LoadConfigFromDevice(ICanConfig device)
    {
      if (_configLoader == null)
      {
        return;
      }
      IsLoading = true;
      try
      {
        // The device's settings are read afresh rather than from the cache.
        var deviceSettingGroups = (await _configLoader.LoadConfig(new List<ICanConfig> { device }, CancellationToken.None, allowCache: false, isLocalNetwork: false, refreshRecorderAssignment: false, isAuthenticatedOnlyInVxSystem: IsAuthenticatedOnlyInVxSystem)).LoadedConfig.OfType<DeviceSettingGroupModel>().ToList();
        SettingGroups = deviceSettingGroups.Copy<IList<DeviceSettingGroupModel>>();
        Reset();
      }
      finally
      {
        // Clearing the flag in finally keeps a failed load from leaving the view stuck in the
        // loading state; the exception itself still propagates.
        IsLoading = false;
      }
    }

    /// <summary>
    /// For example, with two devices selected, a setting whose AllowMultiEdit is false becomes
    /// read-only and not required, and gets SaveMethod NONE. This keeps its values out of every
    /// batch that ExecuteSaveCommand builds.
    /// </summary>
    private void HandleNonMultiEditSettings()
    {
      //If there is only a single item selected for multi-edit, then don't worry about making things read-only since they'll be allowed to edit regardless.
      if (_devices.Count > 1)
      {
        foreach (DeviceSettingGroupModel group in _settingGroups)
        {
          foreach (DeviceSettingModel setting in group.GetChildSettings())
          {
            // Null settings and settings without a schema are left as they are, since a null
            // setting makes the comparison null rather than false.
            if (setting?.AllowMultiEdit == false && setting.Schema is not null)
            {
              setting.Schema.IsReadOnly = true;
              setting.Schema.IsReadWrite = false;
              setting.Schema.IsRequired = false;
              setting.SaveMethod = SaveMethod.NONE;
            }
          }
        }
      }
    }

    private void Reset()
    {
      // Update Original value's of model
      foreach (DeviceSettingGroupModel group in _settingGroups)
      {
         ResetGroup(group);
      }
    }

    /// <summary>
    /// Nested groups appear inside ChildSettings as settings themselves, so the method recurses
    /// into them. At each level it resets every child's dirty value and recomputes the options of
    /// any device name setting.
    /// </summary>
    private void ResetGroup(DeviceSettingGroupModel group)
    {
      group.ResetDirtyValue();
      if ((group.ChildSettings?.Count ?? 0) > 0)
      {
        foreach (DeviceSettingModel setting in group.ChildSettings)
        {
          setting.ResetDirtyValue();
          UpdateApplyToForSetting(setting);
          if (setting is DeviceSettingGroupModel childGroup)
          {
            ResetGroup(childGroup);
          }
        }
      }
    }

    private void UpdateApplyToForSetting(DeviceSettingModel setting)
    {
      if (!(setting is DeviceNameSettingModel nameSetting))
      {
        return;
      }

      // Offered only when every selected device's Model matches one of the two names; otherwise
      // any earlier check is cleared.
      bool isApplyToDataStorageApplicable = Devices.All(device => device.Model.In("VideoXpert Storage", "NSM5200"));
      nameSetting.IsApplyToDataStorageApplicable = isApplyToDataStorageApplicable;
      if (!isApplyToDataStorageApplicable)
      {
        nameSetting.ApplyToDataStorage = false;
      }

      bool isApplyToDataSourcesApplicable = false;
      bool isApplyToDataSourcesAvailable = false;
      string applyToDataSourcesTooltip = null;
      // Data source options are worked out only when the name setting holds exactly one value;
      // with more values, all three stay false or null.
      if ((nameSetting.Values?.Count ?? 0) == 1)
      {
        //use FirstOrDefault over SingleOrDefault since this is wrapped in a dictionary and SingleOrDefault will throw if there are duplicate items even of the key/value pairs are the same values. It shouldn't ever be different values though, which is what SingleOrDefault would protect against.
        ICanConfig config = nameSetting.Values.FirstOrDefault().Value.ConfigItem;
        if (config.DataSources.Count > 0)
        {
          int encoders = config.DataSources.Count(ds => ds.Type == DataSourceType.LIVE);
          int recorders = config.DataSources.Count(ds => ds.Type == DataSourceType.PLAYBACK);

          isApplyToDataSourcesApplicable = (encoders + recorders) > 0;
          // For example, one live and one playback source gives applicable and available; two live
          // sources give applicable but unavailable, with a tooltip; no live or playback sources
          // give not applicable.
          isApplyToDataSourcesAvailable = (encoders <= 1) && !(recorders > 1);

          if (!isApplyToDataSourcesAvailable)
          {
            applyToDataSourcesTooltip = PhoenixStrings.ApplyNameToDataSourcesNotAvalilableTooltip;
          }
          else if (!config.Commissioned)
          {
            isApplyToDataSourcesAvailable = false;
            applyToDataSourcesTooltip = PhoenixStrings.ApplyNameToDataSourcesNotCommissionedTooltip;
          }
        }
      }

      nameSetting.IsApplyToDataSourcesApplicable = isApplyToDataSourcesApplicable;
      nameSetting.IsApplyToDataSourcesAvailable = isApplyToDataSourcesAvailable;
      nameSetting.ApplyToDataSourcesTooltip = applyToDataSourcesTooltip;
      // Clears a checked option that is no longer available, so it isn't carried into a save.
      if (!nameSetting.IsApplyToDataSourcesAvailable && nameSetting.ApplyToDataSources)
      {
        nameSetting.ApplyToDataSources = false;
      }      
    }
    public IAsyncCommand<ICloseable> SaveCommand { get; private set; }

    public IList<DeviceSettingGroupModel> SettingGroups
    {
      get { return _settingGroups; }
      set { Set(ref _settingGroups, value); }
    }

    public string Title
    {
      get { return _title; }
      set { Set(ref _title, value); }
    }

    public IGlobalWindowManager WindowManager
    {
      get { return _windowMgr; }
    }

    public IList<ICanConfig> Devices
    {
      get { return _devices; }
    }

    public bool IsLoading
    {
      get { return _isLoading; }
      private set { Set(ref _isLoading, value); }
    }

    public bool IsAuthenticatedOnlyInVxSystem { get; set; }

    /// <summary>
    /// Builds a new helper over the current groups on every query, so enablement follows the latest
    /// edits.
    /// </summary>
    private bool CanExecuteSaveCommand(ICloseable window)
    {
      GetDirtyValuesHelper helper = new GetDirtyValuesHelper(SettingGroups);
      return helper.CanSave;
    }

    private async Task ExecuteSaveCommand(ICloseable window)
    {
      GetDirtyValuesHelper helper = new GetDirtyValuesHelper(SettingGroups);
      List<DeviceSettingValueModel> updatedDriverSettings;
      if (helper.CanSave)
      {
        // The dialog result is set before any service call, so a save with changes reports true
        // even when some devices then fail.
        window.DialogResult = true;
        // Values whose setting has SaveMethod NONE, or any method other than the four filtered
        // here, are never sent.
        List<DeviceSettingValueModel> setConfigSettings = helper.DirtyValues.Where(v => v.ParentSetting.SaveMethod == SaveMethod.SET_CONFIG).ToList();
        List<DeviceSettingValueModel> updateDeviceList = helper.DirtyValues.Where(v => v.ParentSetting.SaveMethod == SaveMethod.UPDATE_DEVICE).ToList();
        List<DeviceSettingValueModel> updateDataSourceList = helper.DirtyValues.Where(v => v.ParentSetting.SaveMethod == SaveMethod.UPDATE_DATASOURCE).ToList();
        updatedDriverSettings = helper.DirtyValues.Where(settings => settings.ParentSetting.SaveMethod == SaveMethod.UPDATE_DRIVER).ToList();
        List<string> failedIds = new List<string>();
        if (setConfigSettings.Count > 0)
        {
          failedIds.AddRange(await _clientService.SetConfig(setConfigSettings));
        }
        if (updateDeviceList.Count > 0)
        {
          var failedResponses = await _clientService.UpdateDevices(updateDeviceList);
          foreach (var response in failedResponses)
          {
            failedIds.Add(response.DeviceId);
          }

          foreach (DeviceSettingValueModel setting in updateDeviceList)
          {
            // failedIds already includes the SetConfig failures. For example, a host that failed
            // in SetConfig doesn't get its storage renamed even if UpdateDevices succeeded for it.
            if (!setting.HostID.In(failedIds) && setting.ParentSetting is DeviceNameSettingModel nameSetting && nameSetting.ApplyToDataStorage)
            {
              // Device name was successfully updated and user has checked Apply to Data Storage.  Request that the device name be updated
              // in the associated VideoXpert Storage device.  Note, if the device has multi data source configurations, this will update all
              // of them, even if the user has selected not to Apply to "Data Sources".
              await _clientService.RenameDeviceDataStorageAsync(setting.HostID, setting.Value.ToString());
              // Currently, we don't account for a failure.
            }
          }
        }
        if (updateDataSourceList.Count > 0)
        {
          failedIds.AddRange(await _clientService.UpdateDataSources(updateDataSourceList));
        }
        // This is called whatever the outcome, with every failed id gathered from all three
        // batches.
        _windowMgr.ShowDeviceErrorDialog(failedIds, PhoenixStrings.FailedDialogTitle, PhoenixStrings.SetConfigErrorDialogMessage);
        if (updatedDriverSettings?.Any() == true)
        {
          // The driver changes run as the process window's work; UpdateDriverSettings hides that
          // window once the service call returns.
          _windowMgr.ShowProcessWindow(PhoenixStrings.UpdatingDriverTitle, null, true, async () => await UpdateDriverSettings(updatedDriverSettings), null);
        }
        _messenger.Send(new RefreshConfiguration(_devices));
      }
      else
      {
        window.DialogResult = false;
      }
      window.Close();
    }

    /// <summary>
    /// Only values whose PropertyName is "DriverType" are sent. Failures are counted by distinct
    /// device id: zero gives an auto-dismissing success dialog, one gives the per-response dialogs,
    /// and more gives a single combined dialog.
    /// </summary>
    internal async Task UpdateDriverSettings(IList<DeviceSettingValueModel> updatedDriverSettings)
    {
      IList<DeviceUpdateResponseModel> failedDrivers = new List<DeviceUpdateResponseModel>();
      failedDrivers.AddRange((await _clientService.UpdateDevices(updatedDriverSettings.Where(driver => string.Equals(driver.ParentSetting.PropertyName, "DriverType")).ToList())));
      _windowMgr.HideProcessWindow();
      // For example, two failed responses for the same device give a count of 1, so the
      // single-device path runs for both responses.
      var failedDriverCount = failedDrivers.Select(driver => driver.DeviceId)?.Distinct()?.Count();
      if (failedDriverCount == 1)
      {
        ShowErrorDialogOfSingleDevice(failedDrivers);
      }
      else if (failedDriverCount > 1)
      {
        ShowErrorDialogOfMultipleDevices(failedDrivers);
      }
      else
      {
        _windowMgr.ShowAutoDismissConfirmationDialog(new AutoDismissConfirmationViewModel(PhoenixStrings.DriverChangedSuccessfullyTitle, null, TimeSpan.FromMilliseconds(AUTODISMISS_CONFIRMATION_DURATION), _schedulerFactory) { DialogStatus = DialogStatus.SUCCESS });
      }
    }

    /// <summary>
    /// The list is shared across loop iterations, so the n-th dialog shown carries the first n
    /// failure messages. Each dialog is titled with the display name of the device matching that
    /// response's id.
    /// </summary>
    private void ShowErrorDialogOfSingleDevice(IList<DeviceUpdateResponseModel> failedDeviceDriverUpdates)
    {
      IList<ResultFormatSetting> resultFormatSetting = new List<ResultFormatSetting>();

      foreach (DeviceUpdateResponseModel failedDriver in failedDeviceDriverUpdates)
      {
        ResultFormatSetting resultFormatSettingItem =
        new ResultFormatSetting()
        {
          HeaderText = PhoenixStrings.ErrorDialogTitle,
          HeaderTextEmphasis = PhoenixStrings.VxToolboxTitle,
          IsBulletText = false,
          BulletedText = new List<string>
          {
            failedDriver.Message ?? ""
          }
        };
        resultFormatSetting.Add(resultFormatSettingItem);

        // The device is looked up by the response's DeviceId among the devices this window was
        // opened with.
        string deviceName = Devices.FirstOrDefault(device => string.Equals(failedDriver.DeviceId, device.ID)).DisplayName;

        var dialog = new BulletedListConfirmationDialogViewModel(PhoenixStrings.DriverUpdateFailureTitle, null, resultFormatSetting)
        {
          FooterText = PhoenixStrings.ContactAdministratorMessage,
          DialogWidth = ERROR_DIALOG_WIDTH
        };
        _windowMgr.ShowBulletedListConfirmationDialog(dialog, deviceName);
      }
    }

    /// <summary>
    /// Builds one warning section, with one bullet per failed response reading as the device name,
    /// a line break, then the message, and shows it in a single dialog with no device name.
    /// </summary>
    private void ShowErrorDialogOfMultipleDevices(IList<DeviceUpdateResponseModel> failedDeviceDriverUpdates)
    {
      IList<ResultFormatSetting> resultFormatSetting = new List<ResultFormatSetting>();

      // Without this guard an empty input would still show the dialog, just with no sections.
      if (failedDeviceDriverUpdates.Any())
      {
        var failedResultFormatSetting = new ResultFormatSetting()
        {
          HeaderText = PhoenixStrings.DriverUpdateFailureSubTitle,
          HeaderTextEmphasis = PhoenixStrings.VxToolboxTitle,
          BulletedText = new List<string>(),
          HeaderIcon = _iconHelper.GetImage("WarningStatusIcon"),
          HeaderIconSize = 25
        };

        foreach (DeviceUpdateResponseModel failedDriver in failedDeviceDriverUpdates)
        {
          string deviceName = Devices.FirstOrDefault(device => string.Equals(device.ID, failedDriver.DeviceId)).DisplayName;
          failedResultFormatSetting.BulletedText.Add(deviceName + Environment.NewLine + failedDriver.Message);
        }
        resultFormatSetting.Add(failedResultFormatSetting);
      }
      
      var dialog = new BulletedListConfirmationDialogViewModel(PhoenixStrings.DriverUpdateFailureTitle, null, resultFormatSetting)
      {
        FooterText = PhoenixStrings.ContactAdministratorMessage,
        DialogWidth = ERROR_DIALOG_WIDTH
      };
      _windowMgr.ShowBulletedListConfirmationDialog(dialog, null);
    }
    /// <summary>
    /// Searches depth-first by Name and returns the first match. A group's children are searched
    /// only when the group's own name doesn't match.
    /// </summary>
    private DeviceSettingModel GetChildSetting(IList<DeviceSettingModel> settings, string name)
    {
      DeviceSettingModel setting = null;

      foreach (DeviceSettingModel model in settings)
      {
        if (model.Name.Equals(name))
        {
          setting = model;
        }
        else if (model is DeviceSettingGroupModel)
        {
          if ((model as DeviceSettingGroupModel).ChildSettings?.Count > 0)
          {
            setting = GetChildSetting((model as DeviceSettingGroupModel).ChildSettings, name);
          }
        }
        // Stopping here ends the scan at the first hit. A recursive search that finds nothing
        // leaves setting null, so the loop moves on to the next sibling.
        if (setting != null)
        {
          return setting;
        }
      }
      return setting;
    }
  }
}
