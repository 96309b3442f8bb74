using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The software-upgrade-plan licence of a system.</summary>
    public class LicenseSupModel : SeObservableObject
    {
        private int? _catchUpCount;
        private int? _currentBalance;
        private int? _extensionOneYearCount;
        private DateTime? _expiration;
        private List<LicenseSupEventModel> _licenseSupEvents;

        public virtual int? CatchUpCount
        {
            get => _catchUpCount;
            set => Set(ref _catchUpCount, value);
        }

        public virtual int? CurrentBalance
        {
            get => _currentBalance;
            set => Set(ref _currentBalance, value);
        }

        public virtual int? ExtensionOneYearCount
        {
            get => _extensionOneYearCount;
            set => Set(ref _extensionOneYearCount, value);
        }

        public virtual DateTime? Expiration
        {
            get => _expiration;
            set => Set(ref _expiration, value);
        }

        public virtual List<LicenseSupEventModel> LicenseSupEvents
        {
            get => _licenseSupEvents;
            set => Set(ref _licenseSupEvents, value);
        }
    }
}
