using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A licence activation.</summary>
    public class LicenseActivationModel : SeObservableObject
    {
        private string _activationId;
        private int _count;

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
    }
}
