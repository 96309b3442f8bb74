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
        private bool? _reverseDnsLookup;
        private bool _isServerConfigurable;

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

        public virtual bool? ReverseDnsLookup
        {
            get => _reverseDnsLookup;
            set => Set(ref _reverseDnsLookup, value);
        }

        public virtual bool IsServerConfigurable
        {
            get => _isServerConfigurable;
            set => Set(ref _isServerConfigurable, value);
        }

        /// <summary>True when a port or the reverse DNS lookup differs from <paramref name="original"/>: the server
        /// applies those only after a restart.</summary>
        public virtual bool IsServerRestartNeeded(ConfigServerModel original)
        {
            return original == null || HttpPort != original.HttpPort || HttpsPort != original.HttpsPort ||
                   RtspPort != original.RtspPort || ReverseDnsLookup != original.ReverseDnsLookup;
        }

        /// <summary>The lowest port number a server port may be set to.</summary>
        public int PortNumberMinValue => 1;

        /// <summary>The highest port number a server port may be set to.</summary>
        public int PortNumberMaxValue => ushort.MaxValue;
    }
}
