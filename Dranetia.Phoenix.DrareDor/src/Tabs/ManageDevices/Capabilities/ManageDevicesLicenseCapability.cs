/*
 * Tracks how many licenses of two analytics kinds remain and lets the device-management view apply
 * them to the selected devices through commands. The view pushes its selection in through
 * SetSelectedItems, which builds a SelectedItemsInfo snapshot from the selection, the two
 * remaining counts and the VX flag, and then asks WPF to re-evaluate each command's enabled state.
 * RefreshLicenseCounts fetches the counts from the service router and pushes any change into the
 * current snapshot. Applying a license links the devices to the feature, notifies each device,
 * rebuilds the snapshot and then starts another count refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Capabilities
{
    public class ManageDevicesLicenseCapability : NotifyPropertyChangedBase
    {
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IClientServiceRouter _clientServiceRouter;
        /// <summary>
        /// Remaining counts are written only through Interlocked.Exchange in RefreshLicenseCounts,
        /// and a lookup that yields no number stores 0.
        /// </summary>
        private int _dranetiaVideoAnalyticsLicensesRemaining;
        private int _advancedAnalyticsLicensesRemaining;
        /// <summary>
        /// Changes only when RefreshLicenseCounts gets a non-null argument, and it reaches the
        /// snapshot only on the next SetSelectedItems call, since a refresh updates the existing
        /// snapshot rather than rebuilding it.
        /// </summary>
        private bool _isVxSystemSelected;
        private SelectedItemsInfo _selectedItemsInfo = new SelectedItemsInfo();

        public ManageDevicesLicenseCapability(IGlobalWindowManager globalWindowManager, IClientServiceRouter clientServiceRouter)
        {
            _globalWindowManager = globalWindowManager;
            _clientServiceRouter = clientServiceRouter;

            ApplyDranetiaVideoAnalyticsCommand = new AsyncDelegateCommand(ExecuteApplyDranetiaVideoAnalyticsCommand, CanExecuteApplyDranetiaVideoAnalyticsCommand);
            ApplyAdvancedAnalyticsCommand = new AsyncDelegateCommand(ExecuteApplyAdvancedAnalyticsCommand, CanExecuteApplyAdvancedAnalyticsCommand);
            ReclaimDranetiaVideoAnalyticsCommand = new AsyncDelegateCommand(ExecuteReclaimDranetiaVideoAnalyticsCommand, CanExecuteReclaimDranetiaVideoAnalyticsCommand);
            ReclaimAdvancedAnalyticsCommand = new AsyncDelegateCommand(ExecuteReclaimAdvancedAnalyticsCommand, CanExecuteReclaimAdvancedAnalyticsCommand);
            ReclaimAllCommand = new AsyncDelegateCommand(ExecuteReclaimAllCommand, CanExecuteReclaimAllCommand);
        }

        public IAsyncCommand ApplyDranetiaVideoAnalyticsCommand { get; }
        public IAsyncCommand ApplyAdvancedAnalyticsCommand { get; }
        public IAsyncCommand ReclaimDranetiaVideoAnalyticsCommand { get; }
        public IAsyncCommand ReclaimAdvancedAnalyticsCommand { get; }
        public IAsyncCommand ReclaimAllCommand { get; }

        public SelectedItemsInfo SelectedItemsInfo
        {
            get => _selectedItemsInfo;
            private set => Set(ref _selectedItemsInfo, value);
        }

        /// <summary>
        /// Enabled only when remaining licenses are at least the number of applicable devices. For
        /// example, 3 remaining and 4 applicable devices disables it. With no applicable devices
        /// the count check passes, and ApplyLicenses then returns false without contacting the
        /// service.
        /// </summary>
        private bool CanExecuteApplyDranetiaVideoAnalyticsCommand() => SelectedItemsInfo.IsApplyLicenseVisible && _dranetiaVideoAnalyticsLicensesRemaining >= SelectedItemsInfo.AppliableDranetiaVideoAnalytics.Count;

        /// <summary>
        /// Passes a list copy of the applicable devices, taken at the moment the command runs.
        /// </summary>
        private Task ExecuteApplyDranetiaVideoAnalyticsCommand() => ApplyLicenses(
            SelectedItemsInfo.AppliableDranetiaVideoAnalytics.ToList(),
            DNNAnalyticsExtensions.DRANETIA_VIDEO_ANALYTICS_FEATURE_KEY,
            PhoenixStrings.ANLY_DRANETIA_LEGACY_LIC_Description);

        private bool CanExecuteApplyAdvancedAnalyticsCommand() => SelectedItemsInfo.IsApplyLicenseVisible && _advancedAnalyticsLicensesRemaining >= SelectedItemsInfo.AppliableAdvancedAnalytics.Count;

        private Task ExecuteApplyAdvancedAnalyticsCommand() => ApplyLicenses(
            SelectedItemsInfo.AppliableAdvancedAnalytics.ToList(),
            DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY,
            PhoenixStrings.ANLY_DRANETIA_DNN_LIC_Description);

        private bool CanExecuteReclaimDranetiaVideoAnalyticsCommand() => SelectedItemsInfo.IsReclaimLicenseVisible && SelectedItemsInfo.AppliedDranetiaVideoAnalytics.Count > 0;

        private Task ExecuteReclaimDranetiaVideoAnalyticsCommand() => Task.CompletedTask;

        private bool CanExecuteReclaimAdvancedAnalyticsCommand() => SelectedItemsInfo.IsReclaimLicenseVisible && SelectedItemsInfo.AppliedAdvancedAnalytics.Count > 0;

        private Task ExecuteReclaimAdvancedAnalyticsCommand() => Task.CompletedTask;

        private bool CanExecuteReclaimAllCommand() => SelectedItemsInfo.IsReclaimAllVisible;

        private Task ExecuteReclaimAllCommand() => Task.CompletedTask;

        /// <summary>
        /// Assigns a new snapshot instead of changing the old one, so the SelectedItemsInfo
        /// property raises its change notification. InvalidateRequerySuggested then makes WPF call
        /// every CanExecute again against the new snapshot.
        /// </summary>
        public void SetSelectedItems(IList selectedItems)
        {
            SelectedItemsInfo = new SelectedItemsInfo(selectedItems, _dranetiaVideoAnalyticsLicensesRemaining, _advancedAnalyticsLicensesRemaining, _isVxSystemSelected);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Passing null keeps the previous VX flag. Interlocked.Exchange returns the old value, so
        /// comparing it with the new value detects a change. Only after a change is the existing
        /// snapshot updated in place and the commands requeried.
        /// </summary>
        public async Task RefreshLicenseCounts(bool? isVxSystemSelected = null)
        {
            var updated = false;
            if (isVxSystemSelected != null)
            {
                _isVxSystemSelected = isVxSystemSelected.Value;
            }

            // A lookup that yields null (no feature, unknown usage or an error) counts as 0
            // remaining, which disables the apply command for any non-empty selection.
            var dranetiaVideoAnalyticsLicensesRemaining = await GetLicensesRemaining(DNNAnalyticsExtensions.DRANETIA_VIDEO_ANALYTICS_FEATURE_KEY) ?? 0;
            if (Interlocked.Exchange(ref _dranetiaVideoAnalyticsLicensesRemaining, dranetiaVideoAnalyticsLicensesRemaining) != dranetiaVideoAnalyticsLicensesRemaining)
            {
                updated = true;
            }

            var advancedAnalyticsLicensesRemaning = await GetLicensesRemaining(DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY) ?? 0;
            if (Interlocked.Exchange(ref _advancedAnalyticsLicensesRemaining, advancedAnalyticsLicensesRemaning) != advancedAnalyticsLicensesRemaning)
            {
                updated = true;
            }

            if (updated)
            {
                SelectedItemsInfo.UpdateRemainingLicenseCounts(_dranetiaVideoAnalyticsLicensesRemaining, _advancedAnalyticsLicensesRemaining);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Returns Count minus Used. For example, 10 licenses with 7 used gives 3. Returns null
        /// when the feature is missing, when Used has no value, or when the lookup throws.
        /// Exceptions are logged here and not rethrown.
        /// </summary>
        private async Task<int?> GetLicensesRemaining(string featureKey)
        {
            try
            {
                var feature = await _clientServiceRouter.GetAvailableFeatureAsync(featureKey);
                if (feature != null)
                {
                    var count = feature.Count;
                    var used = feature.Used;
                    return used.HasValue ? count - used.Value : (int?)null;
                }
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the service reports success for linking all of the given device
        /// IDs. A null or empty list returns false before the try, so no refresh starts for it. A
        /// missing feature shows the no-remaining-licenses dialog instead of the error dialog.
        /// </summary>
        private async Task<bool> ApplyLicenses(IList<IAnalyticsLicenseSupport> devices, string featureKey, string featureDescription)
        {
            if ((devices?.Count ?? 0) <= 0)
            {
                return false;
            }

            try
            {
                var feature = await _clientServiceRouter.GetAvailableFeatureAsync(featureKey);
                if (feature == null)
                {
                    _globalWindowManager.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(
                            PhoenixStrings.NoRemainingLicensesHeader,
                            string.Format(PhoenixStrings.NoRemainingDeviceLicensesText, featureDescription),
                            new DialogButtonDefault()));
                    return false;
                }

                var result = false;
                // An exception from the link call is logged and leaves result false, so it leads
                // to the same error dialog as an unsuccessful response.
                try
                {
                    var response = await feature.LinkDeviceToFeature(devices.Select(d => d.ID).ToList());
                    result = response.IsSuccess;

                    if (result)
                    {
                        // Each device is notified of the applied feature before the snapshot is
                        // rebuilt from the same selected items. The rebuilt lists and flags are
                        // therefore derived after the notification.
                        devices.ForEach(d => d.OnLicenseApplied(featureKey));
                        SetSelectedItems(SelectedItemsInfo.SelectedItems);
                    }
                }
                catch (Exception e)
                {
                    Log.WarnException(e);
                }

                if (!result)
                {
                    _globalWindowManager.ShowErrorDialog(PhoenixStrings.ApplyLicenseErrorHeader, string.Format(PhoenixStrings.ApplyDeviceLicenseFailed, feature.GetFeatureDescription()));
                }

                return result;
            }
            finally
            {
                // Runs on every path past the empty-list check. This includes the missing-feature
                // return and an exception from the first feature lookup, which is not caught here
                // and propagates to the command. The refresh is started without being awaited, so
                // this method can return before the counts change.
                RefreshLicenseCounts().RunAsync();
            }
        }
    }
}
