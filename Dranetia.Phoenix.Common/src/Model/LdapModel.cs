using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The LDAP (directory) settings of a system.</summary>
    public class LdapModel : SeObservableObject
    {
        private bool _enabled;
        private string _serverName;
        private int _serverPort;
        private bool _serverTlsEnabled;
        private bool _isServerTlsEnabled;
        private string _baseDn;
        private string _searchDn;
        private string _searchDnPassword;
        private string _bindPassword;
        private string _searchAttributes;
        private string _objectClasses;
        private string _vxRootDn;
        private string _vxSystemDn;
        private bool? _ldapUsersAndRoles;
        private bool _twoStageBinding;
        private bool _isSingleSignOnEnabled;
        private string _activeDirectoryDomain;

        public virtual bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }

        public virtual string ServerName
        {
            get => _serverName;
            set => Set(ref _serverName, value);
        }

        public virtual int ServerPort
        {
            get => _serverPort;
            set => Set(ref _serverPort, value);
        }

        public virtual bool ServerTlsEnabled
        {
            get => _serverTlsEnabled;
            set => Set(ref _serverTlsEnabled, value);
        }

        public virtual bool IsServerTlsEnabled
        {
            get => _isServerTlsEnabled;
            set => Set(ref _isServerTlsEnabled, value);
        }

        public virtual string BaseDn
        {
            get => _baseDn;
            set => Set(ref _baseDn, value);
        }

        public virtual string SearchDn
        {
            get => _searchDn;
            set => Set(ref _searchDn, value);
        }

        public virtual string SearchDnPassword
        {
            get => _searchDnPassword;
            set => Set(ref _searchDnPassword, value);
        }

        public virtual string bindPassword
        {
            get => _bindPassword;
            set => Set(ref _bindPassword, value);
        }

        public virtual string SearchAttributes
        {
            get => _searchAttributes;
            set => Set(ref _searchAttributes, value);
        }

        public virtual string ObjectClasses
        {
            get => _objectClasses;
            set => Set(ref _objectClasses, value);
        }

        public virtual string VxRootDn
        {
            get => _vxRootDn;
            set => Set(ref _vxRootDn, value);
        }

        public virtual string VxSystemDn
        {
            get => _vxSystemDn;
            set => Set(ref _vxSystemDn, value);
        }

        public virtual bool? LdapUsersAndRoles
        {
            get => _ldapUsersAndRoles;
            set => Set(ref _ldapUsersAndRoles, value);
        }

        public virtual bool TwoStageBinding
        {
            get => _twoStageBinding;
            set => Set(ref _twoStageBinding, value);
        }

        public virtual bool IsSingleSignOnEnabled
        {
            get => _isSingleSignOnEnabled;
            set => Set(ref _isSingleSignOnEnabled, value);
        }

        public virtual string ActiveDirectoryDomain
        {
            get => _activeDirectoryDomain;
            set => Set(ref _activeDirectoryDomain, value);
        }
    
        /// <summary>Resets every setting to empty and off.</summary>
        public virtual void Clear()
        {
            Enabled = false;
            ServerName = null;
            ServerPort = 0;
            ServerTlsEnabled = false;
            IsServerTlsEnabled = false;
            BaseDn = null;
            SearchDn = null;
            SearchDnPassword = null;
            bindPassword = null;
            SearchAttributes = null;
            ObjectClasses = null;
            VxRootDn = null;
            VxSystemDn = null;
            LdapUsersAndRoles = false;
            TwoStageBinding = false;
            IsSingleSignOnEnabled = false;
            ActiveDirectoryDomain = null;
        }

        public LdapModel()
        {
        }

        /// <summary>A copy of every setting of <paramref name="other"/>.</summary>
        public LdapModel(LdapModel other)
        {
            _enabled = other._enabled;
            _serverName = other._serverName;
            _serverPort = other._serverPort;
            _serverTlsEnabled = other._serverTlsEnabled;
            _isServerTlsEnabled = other._isServerTlsEnabled;
            _baseDn = other._baseDn;
            _searchDn = other._searchDn;
            _searchDnPassword = other._searchDnPassword;
            _bindPassword = other._bindPassword;
            _searchAttributes = other._searchAttributes;
            _objectClasses = other._objectClasses;
            _vxRootDn = other._vxRootDn;
            _vxSystemDn = other._vxSystemDn;
            _ldapUsersAndRoles = other._ldapUsersAndRoles;
            _twoStageBinding = other._twoStageBinding;
            _isSingleSignOnEnabled = other._isSingleSignOnEnabled;
            _activeDirectoryDomain = other._activeDirectoryDomain;
        }

        /// <summary>A copy of every setting (without the original's listeners).</summary>
        public LdapModel Clone() => new LdapModel(this);
    }
}
