using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A node of a server cluster.</summary>
    public class VxNodeConfigModel : SeObservableObject
    {
        private string _host;
        private string _nodeType;
        private VxConfigStatus _status;

        public virtual string Host
        {
            get => _host;
            set => Set(ref _host, value);
        }

        public virtual string NodeType
        {
            get => _nodeType;
            set => Set(ref _nodeType, value);
        }

        public virtual VxConfigStatus Status
        {
            get => _status;
            set => Set(ref _status, value);
        }
    }
}
