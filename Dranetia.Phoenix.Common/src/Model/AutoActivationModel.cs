using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A licence activation that the licence server makes by itself.</summary>
    public class AutoActivationModel : LicenseActivationModel
    {
        private string _licenseServer;

        public virtual string LicenseServer
        {
            get => _licenseServer;
            set => Set(ref _licenseServer, value);
        }
    }
}
