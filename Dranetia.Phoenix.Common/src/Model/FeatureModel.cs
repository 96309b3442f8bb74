using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A licensed feature of a system.</summary>
    public class FeatureModel : SeObservableObject
    {
        private string _description;
        private bool _enabled;
        private DateTime? _expiration;
        private Dranetia.Serenity.Interfaces.FeatureName _name;

        public virtual Dranetia.Serenity.Interfaces.FeatureName Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual string Description
        {
            get => _description;
            set => Set(ref _description, value);
        }

        public virtual bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }

        public virtual DateTime? Expiration
        {
            get => _expiration;
            set => Set(ref _expiration, value);
        }

        private int _count;
        private int? _used;
        private bool _pending;
        private string _systemName;
        private bool _isSupFeature;

        /// <summary>How many the licence grants.</summary>
        public virtual int Count { get => _count; set => Set(ref _count, value); }

        /// <summary>How many are in use; null when the server does not count use.</summary>
        public virtual int? Used { get => _used; set => Set(ref _used, value); }

        /// <summary>True while the licence is being activated.</summary>
        public virtual bool Pending { get => _pending; set => Set(ref _pending, value); }

        public virtual string SystemName { get => _systemName; set => Set(ref _systemName, value); }

        /// <summary>True for a support (SUP) licence rather than a feature licence.</summary>
        public virtual bool IsSupFeature { get => _isSupFeature; set => Set(ref _isSupFeature, value); }

        /// <summary>How many more the licence allows (Count less Used); null when the server counts no use.</summary>
        public virtual int? Available { get; set; }

        /// <summary>The activation the feature came with (a pending one's request is downloaded or removed by it).</summary>
        public virtual string ActivationId { get; set; }
    }
}
