using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A user of a system.</summary>
    public class VxUserModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private string _firstName;
        private string _lastName;
        private string _email;
        private string _employeeId;
        private string _phoneNumber;
        private string _notes;
        private bool _isEnabled;
        private bool _enabled;
        private bool _bypassLdap;
        private bool _allowRunAs;
        private bool _passwordExpirationDisabled;
        private DateTime? _passwordExpiration;
        private bool _hasChangeEnabledPermission;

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

        public virtual string FirstName
        {
            get => _firstName;
            set => Set(ref _firstName, value);
        }

        public virtual string LastName
        {
            get => _lastName;
            set => Set(ref _lastName, value);
        }

        public virtual string Email
        {
            get => _email;
            set => Set(ref _email, value);
        }

        public virtual string EmployeeId
        {
            get => _employeeId;
            set => Set(ref _employeeId, value);
        }

        public virtual string PhoneNumber
        {
            get => _phoneNumber;
            set => Set(ref _phoneNumber, value);
        }

        public virtual string Notes
        {
            get => _notes;
            set => Set(ref _notes, value);
        }

        public virtual bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value);
        }

        public virtual bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }

        public virtual bool BypassLdap
        {
            get => _bypassLdap;
            set => Set(ref _bypassLdap, value);
        }

        public virtual bool AllowRunAs
        {
            get => _allowRunAs;
            set => Set(ref _allowRunAs, value);
        }

        public virtual bool PasswordExpirationDisabled
        {
            get => _passwordExpirationDisabled;
            set => Set(ref _passwordExpirationDisabled, value);
        }

        public virtual DateTime? PasswordExpiration
        {
            get => _passwordExpiration;
            set => Set(ref _passwordExpiration, value);
        }

        public virtual bool HasChangeEnabledPermission
        {
            get => _hasChangeEnabledPermission;
            set => Set(ref _hasChangeEnabledPermission, value);
        }
    }
}
