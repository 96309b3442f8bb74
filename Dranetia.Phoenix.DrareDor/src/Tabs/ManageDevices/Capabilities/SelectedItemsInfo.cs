/*
 * Works out, from a set of selected items, which analytics licenses can be applied or are already
 * applied, and builds the captions and flags for the license menu items. The constructor keeps
 * only items that support analytics licensing and sorts them into four lists: appliable and
 * applied, for both video analytics and advanced analytics. From those lists it fixes the reclaim
 * items and the visibility flags once. The apply items depend on how many licenses remain, so
 * UpdateRemainingLicenseCounts builds them and can be called again later to refresh them.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Capabilities
{
    /// <summary>
    /// Each instance is a snapshot of one selection: the four device lists are fixed at
    /// construction, and only the two apply menu items can change afterwards.
    /// </summary>
    public class SelectedItemsInfo : SeObservableObject
    {
        private LicenseMenuItemInfo _applyDranetiaVideoAnalyticsInfo;
        private LicenseMenuItemInfo _applyAdvancedAnalyticsInfo;

        /// <summary>
        /// A null selectedItems is stored as it is, but it yields empty device lists, so every menu
        /// item ends up disabled or hidden.
        /// </summary>
        public SelectedItemsInfo(IList selectedItems,
            int dranetiaVideoAnalyticsLicensesRemaining, int advancedAnalyticsLicensesRemaining, bool isVxSystemSelected)
        {
            SelectedItems = selectedItems;

            // Get analytics license dependent devices
            var analyticDependentDevices = selectedItems?.OfType<IAnalyticsLicenseSupport>().ToList() ??
                                           new List<IAnalyticsLicenseSupport>();

            // Get lists of Dranetia video analytics/Advanced analytics applicable and already applied devices
            var dranetiaVideoAnalyticsDevices = analyticDependentDevices.Where(d => d.SupportsDranetiaVideoAnalytics);
            // A device that supports both kinds of analytics appears in both filtered sequences.
            // These sequences are lazy, and each ToList below runs its filter again over the
            // materialised analyticDependentDevices list.
            var advancedAnalyticsDevices = analyticDependentDevices.Where(d => d.SupportsAdvancedAnalytics);
            // Only commissioned devices without the license count as appliable. Applied devices
            // are counted whether or not they are commissioned.
            AppliableDranetiaVideoAnalytics =
                dranetiaVideoAnalyticsDevices.Where(d => !d.HasDranetiaVideoAnalyticsLicense && d.Commissioned).ToList();
            AppliedDranetiaVideoAnalytics = dranetiaVideoAnalyticsDevices.Where(d => d.HasDranetiaVideoAnalyticsLicense).ToList();
            AppliableAdvancedAnalytics =
                advancedAnalyticsDevices.Where(d => !d.HasAdvancedAnalyticsLicense && d.Commissioned).ToList();
            AppliedAdvancedAnalytics =
                advancedAnalyticsDevices.Where(d => d.HasAdvancedAnalyticsLicense).ToList();

            // Show if the device has HasDranetiaVideoAnalyticsLicense or HasAdvancedAnalyticsLicense or has both
            IsApplyLicenseVisible = isVxSystemSelected
                                    && (AppliableDranetiaVideoAnalytics.Any()
                                        || AppliableAdvancedAnalytics.Any()
                                        || AppliedDranetiaVideoAnalytics.Any()
                                        || AppliedAdvancedAnalytics.Any());

            // Reclaim is never shown here, so IsReclaimAllVisible below is false whatever
            // IsApplyLicenseVisible is.
            IsReclaimLicenseVisible = false;
            IsReclaimAllVisible = IsApplyLicenseVisible && IsReclaimLicenseVisible;

            // Create reclaim licenses menu item info
            ReclaimDranetiaVideoAnalyticsInfo = new LicenseMenuItemInfo(AppliedDranetiaVideoAnalytics.Count <= 1
                    ? PhoenixStrings.ReclaimDranetiaVideoAnalyticsMenuItem
                    : string.Format(PhoenixStrings.ReclaimDranetiaVideoAnalyticsMultiMenuItem,
                        AppliedDranetiaVideoAnalytics.Count));
            // The plain caption is used for zero or one applied device, and the count-formatted
            // caption from two up. For example, two applied devices give the multi caption
            // formatted with 2.
            ReclaimAdvancedAnalyticsInfo = new LicenseMenuItemInfo(AppliedAdvancedAnalytics.Count <= 1
                    ? PhoenixStrings.ReclaimAdvancedAnalyticsMenuItem
                    : string.Format(PhoenixStrings.ReclaimAdvancedAnalyticsMultiMenuItem,
                        AppliedAdvancedAnalytics.Count));

            // The apply menu items are first built here, so both are non-null once construction
            // finishes.
            UpdateRemainingLicenseCounts(dranetiaVideoAnalyticsLicensesRemaining, advancedAnalyticsLicensesRemaining);
        }

        /// <summary>
        /// With an empty list, zero counts and no VX system, nothing is visible and both apply
        /// items end up with an empty caption, disabled and hidden.
        /// </summary>
        public SelectedItemsInfo() : this(new List<IAnalyticsLicenseSupport>(), 0, 0, false)
        {
        }

        public IList SelectedItems { get; }
        public IList<IAnalyticsLicenseSupport> AppliedDranetiaVideoAnalytics { get; }
        public IList<IAnalyticsLicenseSupport> AppliedAdvancedAnalytics { get; }
        public IList<IAnalyticsLicenseSupport> AppliableDranetiaVideoAnalytics { get; }
        public IList<IAnalyticsLicenseSupport> AppliableAdvancedAnalytics { get; }
        public bool IsApplyLicenseVisible { get; }
        public bool IsReclaimLicenseVisible { get; }
        public bool IsReclaimAllVisible { get; }

        /// <summary>
        /// The apply items have private setters that go through the base class Set, unlike the
        /// get-only reclaim items, because UpdateRemainingLicenseCounts replaces them after
        /// construction.
        /// </summary>
        public LicenseMenuItemInfo ApplyDranetiaVideoAnalyticsInfo
        {
            get => _applyDranetiaVideoAnalyticsInfo;
            private set => Set(ref _applyDranetiaVideoAnalyticsInfo, value);
        }

        public LicenseMenuItemInfo ApplyAdvancedAnalyticsInfo
        {
            get => _applyAdvancedAnalyticsInfo;
            private set => Set(ref _applyAdvancedAnalyticsInfo, value);
        }

        public LicenseMenuItemInfo ReclaimDranetiaVideoAnalyticsInfo { get; }
        public LicenseMenuItemInfo ReclaimAdvancedAnalyticsInfo { get; }

        /// <summary>
        /// Each license kind falls into one of three states, and appliable devices win over applied
        /// ones when a selection has both. For example, 3 appliable devices with 5 licenses left
        /// give an enabled item formatted with 3 and 5. With 0 left, the same item is visible but
        /// disabled.
        /// </summary>
        public void UpdateRemainingLicenseCounts(
            int dranetiaVideoAnalyticsLicensesRemaining, int advancedAnalyticsLicensesRemaining)
        {
            // Check if there are devices to apply Dranetia video analytics license

            if (AppliableDranetiaVideoAnalytics.Count > 0)
            {
                ApplyDranetiaVideoAnalyticsInfo = new LicenseMenuItemInfo(string.Format(
                        PhoenixStrings.ApplyDranetiaVideoAnalyticsMenuItem,
                        AppliableDranetiaVideoAnalytics.Count, dranetiaVideoAnalyticsLicensesRemaining),
                    dranetiaVideoAnalyticsLicensesRemaining > 0);
            }
            else if (AppliedDranetiaVideoAnalytics.Count > 0)
            {
                // Every device in the selection is already licensed, so the item shows as visible
                // but disabled, naming the license type.
                ApplyDranetiaVideoAnalyticsInfo = new LicenseMenuItemInfo(string.Format(
                        PhoenixStrings.ApplyLicenseAlreadyLicensedMenuItem,
                        PhoenixStrings.ANLY_DRANETIA_LEGACY_LIC_Description), false);
            }
            else
            {
                // No applicable devices of this kind, so the item is hidden as well as disabled.
                ApplyDranetiaVideoAnalyticsInfo = new LicenseMenuItemInfo(string.Empty, false, false);
            }

            // Check if there are devices to apply Advanced analytics license

            if (AppliableAdvancedAnalytics.Count > 0)
            {
                // Unlike the video analytics caption, this uses a generic format that takes the
                // license description first, then the device count and the remaining licenses.
                ApplyAdvancedAnalyticsInfo = new LicenseMenuItemInfo(string.Format(
                        PhoenixStrings.ApplyDeviceLicenseInfoText, PhoenixStrings.ANLY_DRANETIA_DNN_LIC_Description,
                        AppliableAdvancedAnalytics.Count, advancedAnalyticsLicensesRemaining),
                    advancedAnalyticsLicensesRemaining > 0);
            }
            else if (AppliedAdvancedAnalytics.Count > 0)
            {
                ApplyAdvancedAnalyticsInfo = new LicenseMenuItemInfo(string.Format(
                        PhoenixStrings.ApplyLicenseAlreadyLicensedMenuItem,
                        PhoenixStrings.ANLY_DRANETIA_DNN_LIC_Description), false);
            }
            else
            {
                ApplyAdvancedAnalyticsInfo = new LicenseMenuItemInfo(string.Empty, false, false);
            }
        }
    }

    /// <summary>
    /// Holds an immutable caption with enabled and visible flags. Both flags default to true, so
    /// callers pass false only to disable or hide the item.
    /// </summary>
    public class LicenseMenuItemInfo : SeObservableObject
    {
        public LicenseMenuItemInfo(string caption, bool isEnabled = true, bool isVisible = true)
        {
            Caption = caption;
            IsEnabled = isEnabled;
            IsVisible = isVisible;
        }

        public string Caption { get; }
        public bool IsEnabled { get; }
        public bool IsVisible { get; }
    }
}
