using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The e-mail (SMTP) settings of a system.</summary>
    public class SmtpModel : SeObservableObject
    {
        private string _host;
        private int _port;
        private string _username;
        private string _password;
        private string _fromAddress;
        private bool _isSmtpsEnabled;
        private bool _validateCert;
        private int _timeout;

        public virtual string Host
        {
            get => _host;
            set => Set(ref _host, value);
        }

        public virtual int Port
        {
            get => _port;
            set => Set(ref _port, value);
        }

        public virtual string Username
        {
            get => _username;
            set => Set(ref _username, value);
        }

        public virtual string Password
        {
            get => _password;
            set => Set(ref _password, value);
        }

        public virtual string FromAddress
        {
            get => _fromAddress;
            set => Set(ref _fromAddress, value);
        }

        public virtual bool IsSmtpsEnabled
        {
            get => _isSmtpsEnabled;
            set => Set(ref _isSmtpsEnabled, value);
        }

        public virtual bool ValidateCert
        {
            get => _validateCert;
            set => Set(ref _validateCert, value);
        }

        public virtual int Timeout
        {
            get => _timeout;
            set => Set(ref _timeout, value);
        }
    
        /// <summary>Resets every setting to empty and off.</summary>
        public virtual void Clear()
        {
            Host = null;
            Port = 0;
            Username = null;
            Password = null;
            FromAddress = null;
            IsSmtpsEnabled = false;
            ValidateCert = false;
            Timeout = 0;
        }
    }
}
