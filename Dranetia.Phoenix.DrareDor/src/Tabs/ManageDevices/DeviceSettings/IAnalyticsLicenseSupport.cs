namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Analytics support and license state of a device, used to decide which licenses can be
    /// applied.
    /// </summary>
    public interface IAnalyticsLicenseSupport
    {
        string ID { get; }

        /// <summary>
        /// Can the device support video analytics
        /// </summary>
        bool SupportsDranetiaVideoAnalytics { get; }

        /// <summary>
        /// Can the device support advanced analytics
        /// </summary>
        bool SupportsAdvancedAnalytics { get; }

        /// <summary>
        /// True when the video analytics license has already been applied.
        /// </summary>
        bool HasDranetiaVideoAnalyticsLicense { get; }

        bool HasAdvancedAnalyticsLicense { get; }

        /// <summary>
        /// Whether the device is commissioned, as reported by the implementer.
        /// </summary>
        bool Commissioned { get; }

        /// <summary>
        /// Called when a license is applied to a device so that its state can be refreshed
        /// </summary>
        /// <param name="featureKey">The feature to update</param>
        void OnLicenseApplied(string featureKey);
    }
}
