using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A licence activation that the licence server makes by itself.</summary>
    public class AutoActivationModel : SeObservableObject
    {
        private string _activationId;
        private int _count;
        private string _licenseServer;

        public virtual string ActivationId
        {
            get => _activationId;
            set => Set(ref _activationId, value);
        }

        public virtual int Count
        {
            get => _count;
            set => Set(ref _count, value);
        }

        public virtual string LicenseServer
        {
            get => _licenseServer;
            set => Set(ref _licenseServer, value);
        }
    }
}
