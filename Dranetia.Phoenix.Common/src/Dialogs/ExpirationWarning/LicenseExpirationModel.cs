using System;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.Common.Dialogs.ExpirationWarning
{
    /// <summary>
    /// One licence (the support agreement or a feature) of one system that expires soon or has expired, as the
    /// expiration warning lists it. A dismissible entry can be ticked so that its warning is not shown again.
    /// </summary>
    public class LicenseExpirationModel : ObservableObject
    {
        private bool _dismissed;

        public LicenseExpirationModel(string name, string description, string systemName, DateTime? expiration, bool isDismissible,
            string systemId = null, string featureId = null)
        {
            Name = name;
            Description = description;
            SystemName = systemName;
            Expiration = expiration;
            IsDismissible = isDismissible;
            SystemId = systemId;
            FeatureId = featureId;
        }

        public string Name { get; }

        public string Description { get; }

        public string SystemName { get; }

        public DateTime? Expiration { get; }

        public string SystemId { get; }

        public string FeatureId { get; }

        public bool IsDismissible { get; set; }

        /// <summary>
        /// True when the user ticked "do not warn again" for this entry.
        /// </summary>
        public bool Dismissed
        {
            get { return _dismissed; }
            set { Set(ref _dismissed, value); }
        }
    }
}
