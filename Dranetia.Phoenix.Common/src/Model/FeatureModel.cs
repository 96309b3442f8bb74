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
    }
}
