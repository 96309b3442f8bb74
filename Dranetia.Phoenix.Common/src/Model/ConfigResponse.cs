using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The answer of a system to a configuration change.</summary>
    public class ConfigResponse : SeObservableObject
    {
        private bool _isSuccess;
        private string _message;
        private bool _isFailureDueToNotSupplyingVxDatabaseNode;

        public virtual bool IsSuccess
        {
            get => _isSuccess;
            set => Set(ref _isSuccess, value);
        }

        public virtual string Message
        {
            get => _message;
            set => Set(ref _message, value);
        }

        public virtual bool IsFailureDueToNotSupplyingVxDatabaseNode
        {
            get => _isFailureDueToNotSupplyingVxDatabaseNode;
            set => Set(ref _isFailureDueToNotSupplyingVxDatabaseNode, value);
        }
    }
}
