using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A relay output of a device.</summary>
    public class RelayOutputModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private string _description;
        private bool _enabled;
        private RelayState _state;

        public virtual string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public virtual string Name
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

        public virtual RelayState State
        {
            get => _state;
            set => Set(ref _state, value);
        }

        private DeviceModel _device;

        /// <summary>The device this I/O point belongs to.</summary>
        public virtual DeviceModel Device { get => _device; set => Set(ref _device, value); }
    }
}
