using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A role of a system: a named set of privileges that users hold.</summary>
    public class RoleModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private bool _internal;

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

        public virtual bool Internal
        {
            get => _internal;
            set => Set(ref _internal, value);
        }
    }
}
