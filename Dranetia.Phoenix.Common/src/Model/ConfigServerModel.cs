using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The network settings of a system's server.</summary>
    public class ConfigServerModel : SeObservableObject
    {
        private int _httpPort;
        private int _httpsPort;
        private int _rtspPort;
        private bool _reverseDnsLookup;
        private bool _isServerConfigurable;
        private bool _isServerRestartNeeded;

        public virtual int HttpPort
        {
            get => _httpPort;
            set => Set(ref _httpPort, value);
        }

        public virtual int HttpsPort
        {
            get => _httpsPort;
            set => Set(ref _httpsPort, value);
        }

        public virtual int RtspPort
        {
            get => _rtspPort;
            set => Set(ref _rtspPort, value);
        }

        public virtual bool ReverseDnsLookup
        {
            get => _reverseDnsLookup;
            set => Set(ref _reverseDnsLookup, value);
        }

        public virtual bool IsServerConfigurable
        {
            get => _isServerConfigurable;
            set => Set(ref _isServerConfigurable, value);
        }

        public virtual bool IsServerRestartNeeded
        {
            get => _isServerRestartNeeded;
            set => Set(ref _isServerRestartNeeded, value);
        }
    }
}
