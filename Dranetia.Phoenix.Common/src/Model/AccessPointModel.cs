/*
 * Holds an access point's ID, name, device state, type and access-status list as virtual
 * properties, each stored through the inherited Set method.
 */
using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>An access point (door or gate).</summary>
    public class AccessPointModel : SeObservableObject
    {
        private string _iD;
        /// <summary>
        /// Protected, so derived classes can assign it directly and skip the Set call that the
        /// property setter makes.
        /// </summary>
        protected string _name;
        private DeviceState _state;
        protected AccessPointType _type;
        private List<AccessStatus> _status;

        public virtual string ID
        {
            get => _iD;
            set => Set(ref _iD, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual DeviceState State
        {
            get => _state;
            set => Set(ref _state, value);
        }

        /// <summary>
        /// Only replacing the whole list goes through Set; adding or removing items on the returned
        /// list does not.
        /// </summary>
        public virtual List<AccessStatus> Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        public virtual AccessPointType Type
        {
            get => _type;
            set => Set(ref _type, value);
        }
    }
}
