using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A notification (who is told of a situation).</summary>
    public class NotificationModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private List<string> _roleIds;
        private List<string> _userIds;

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

        public virtual List<string> RoleIds
        {
            get => _roleIds;
            set => Set(ref _roleIds, value);
        }

        public virtual List<string> UserIds
        {
            get => _userIds;
            set => Set(ref _userIds, value);
        }
    }
}
