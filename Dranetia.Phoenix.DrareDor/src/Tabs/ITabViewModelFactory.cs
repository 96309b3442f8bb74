/*
 * Declares a factory that builds view models for tabs and editor windows, so callers obtain each
 * one through a method instead of constructing it directly. Tab view models mostly take the owning
 * DrareDorWindowViewModel, a display name and, for most, a ViewContexts value. Device-setting
 * editors instead take setting groups, devices or data sources. A few members take neither
 * pattern, such as the event configuration window, which needs a service client and site manager.
 */
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Config;
using Dranetia.Phoenix.DrareDor.Tabs.Empty;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.CommandTypeSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.Rules;
using Dranetia.Phoenix.DrareDor.Tabs.Test;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Tabs.Licensing;
using Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls;
using Dranetia.Phoenix.DrareDor.Tabs.VxElevate;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    public interface ITabViewModelFactory
    {
        /// <summary>
        /// Takes no ViewContexts, like NewTestViewModel and NewSystemConnectingTabViewModel.
        /// </summary>
        ManageDevicesViewModel NewManageDevicesViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName);

        SiteConfigurationViewModel NewSiteConfigurationViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        ManageVXSiteRecordersViewModel NewManageVXSiteRecordersViewModel(DrareDorWindowViewModel ownerViewModel,
            string tabDisplayName, ViewContexts viewContext);

        TestViewModel NewTestViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName);
        SystemConnectingViewModel NewSystemConnectingTabViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName);

        /// <summary>
        /// There are two overloads. This one covers several devices with setting groups already
        /// gathered, and the other covers a single device with only a title.
        /// </summary>
        DeviceSettingsEditorWindowViewModel NewDeviceSettingsEditorWindowViewModel(
            IList<DeviceSettingGroupModel> settingGroups, string title,IList<ICanConfig> devices);

        DeviceSettingsEditorWindowViewModel NewDeviceSettingsEditorWindowViewModel( string title,ICanConfig device);

        /// <summary>
        /// The motion editor pairs setting groups with one data source instead of a device list.
        /// </summary>
        DeviceMotionEditorWindowViewModel NewDeviceMotionEditorWindowViewModel(IList<DeviceSettingGroupModel> settingGroups, DrareDorDataSourceModel dataSource);

        /// <summary>
        /// The ThermalEtd, ObjectInZone and RetentionLimits editors each take just one setting
        /// group.
        /// </summary>
        ThermalEtdEditorWindowViewModel NewThermalEtdEditorWindowViewModel(DeviceSettingGroupModel settingGroup);

        ObjectInZoneEditorWindowViewModel NewObjectInZoneEditorWindowViewModel(DeviceSettingGroupModel settingGroup);

        /// <summary>
        /// Takes one setting group together with the device as ICanConfig.
        /// </summary>
        AnalyticSessionsEditorWindowViewModel NewAnalyticSessionsEditorWindowViewModel(DeviceSettingGroupModel settingGroup, ICanConfig device);

        RetentionLimitsEditorWindowViewModel NewRetentionLimitsEditorWindowViewModel(DeviceSettingGroupModel settingGroup);

        /// <summary>
        /// selectedDeviceCount passes how many devices are selected, alongside the single setting
        /// model.
        /// </summary>
        CommandTypeViewModel NewCommandTypeViewModel(DeviceSettingModel deviceSettingModel, int selectedDeviceCount);

        UserManagementViewModel NewUserManagementViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        /// <summary>
        /// Takes only a ViewContexts value, with no owner window or display name.
        /// </summary>
        DeviceSettingsViewModel NewDeviceSettingsViewModel(ViewContexts viewContext);

        ManageLicensingViewModel NewManageLicensingViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        RulesViewModel NewRulesViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        MonitorWallsViewModel NewMonitorWallsViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        EventsViewModel NewEventsViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        /// <summary>
        /// Built from a Serenity client service and a site list manager rather than the owner
        /// window.
        /// </summary>
        EventConfigurationWindowViewModel NewEventConfigurationWindowViewModel(ISerenityClientService serClient, ISiteListManager siteManager);
        ManageSystemViewModel NewManageSystemViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);
        /// <summary>
        /// Takes the situation models to edit, with no owner or context.
        /// </summary>
        EditEventDetailsWindowViewModel NewEditEventDetailsWindowViewModel(IList<DrareDorSituationModel> situationModels);

        ReportsTabViewModel NewReportsTabViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);

        /// <summary>
        /// Takes no arguments at all.
        /// </summary>
        MapsTabViewModel NewManageMapsTabViewModel();

        /// <summary>
        /// Follows the same owner, display name and ViewContexts pattern as the other tab
        /// factories.
        /// </summary>
        VxElevateTabViewModel NewVxElevateTabViewModel(DrareDorWindowViewModel ownerViewModel, string tabDisplayName, ViewContexts viewContext);
    }
}
