/*
 * Builds a bindable server-settings model from an ISerConfigServer, falling back to fixed defaults
 * for any value the server doesn't provide or when no server is given. The constructor derives the
 * support flags and port values once. Update later copies another model's values onto this
 * instance. Equals compares the flags and values that these two paths set.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using System;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class DrareDorConfigServerModel : ConfigServerModel
    {
        #region constants
        private const int DEFAULT_HTTP_PORT = 9091;
        private const int DEFAULT_HTTPS_PORT = 443;
        private const int DEFAULT_RTSP_PORT = 5544;
        private const bool DEFAULT_REVERSE_DNS_LOOKUP = false;

        #endregion constants

        #region public methods
        /// <summary>
        /// A null serverInfo yields a model that is not configurable, with all support flags false,
        /// default ports, a null ReverseDnsLookup and ReverseDnsLookupIsWriteable false.
        /// </summary>
        public DrareDorConfigServerModel(ISerConfigServer serverInfo = null)
        {
            IsServerConfigurable = serverInfo != null;

            IsRtspSupported = serverInfo?.IsFieldSupported("RtspPort") ?? false;

            IsHttpsSupported = serverInfo?.IsFieldSupported("HttpsPort") ?? false;

            HttpPort = serverInfo?.HttpPort ?? DEFAULT_HTTP_PORT;

            HttpsPort = serverInfo?.HttpsPort ?? DEFAULT_HTTPS_PORT;

            RtspPort = serverInfo?.RtspPort ?? DEFAULT_RTSP_PORT;

            // ReverseDnsLookup stays null when the field is unsupported or serverInfo is null.
            // Otherwise the server's value is used; if that is null, the server's own default is
            // used, and false is only the last fallback.
            ReverseDnsLookup = serverInfo?.IsFieldSupported("ReverseDnsLookup") ?? false
                ? serverInfo.ReverseDnsLookup ?? serverInfo.GetDefaultValue<bool>("ReverseDnsLookup", DEFAULT_REVERSE_DNS_LOOKUP) : (bool?)null;

            // A null serverInfo makes the inner expression true, so the field is reported as not
            // writeable.
            ReverseDnsLookupIsWriteable = !(serverInfo?.IsWritableFieldReadOnly("ReverseDnsLookup") ?? true);
        }

        /// <summary>
        /// These keep the constant defaults so they can be read without a server; nothing in this
        /// class changes them after initialization.
        /// </summary>
        public int DefaultHttpPort { get; private set; } = DEFAULT_HTTP_PORT;

        public int DefaultHttpsPort { get; private set; } = DEFAULT_HTTPS_PORT;

        public int DefaultRtspPort { get; private set; } = DEFAULT_RTSP_PORT;

        public bool IsServerConfigurable
        {
            get { return _isServerConfigurable; }
            set { Set(ref _isServerConfigurable, value); }
        }

        public bool IsRtspSupported
        {
            get { return _isRtspSupported; }
            set { Set(ref _isRtspSupported, value); }
        }

        public bool IsHttpsSupported
        {
            get { return _isHttpsSupported; }
            set { Set(ref _isHttpsSupported, value); }
        }

        public bool ReverseDnsLookupIsWriteable { get; private set; }
        /// <summary>
        /// Only the three flags, the three ports and ReverseDnsLookup are compared;
        /// ReverseDnsLookupIsWriteable and the Default properties are ignored. object.Equals is
        /// used so that two null values compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj is DrareDorConfigServerModel otherConfigServerModel)
            {
                return IsServerConfigurable == otherConfigServerModel.IsServerConfigurable &&
                    IsRtspSupported == otherConfigServerModel.IsRtspSupported &&
                    IsHttpsSupported == otherConfigServerModel.IsHttpsSupported &&
                    object.Equals(HttpPort, otherConfigServerModel.HttpPort) &&
                    object.Equals(HttpsPort, otherConfigServerModel.HttpsPort) &&
                    object.Equals(RtspPort, otherConfigServerModel.RtspPort) &&
                    object.Equals(ReverseDnsLookup, otherConfigServerModel.ReverseDnsLookup);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Passing null resets every copied value to its default. Unlike the constructor, a missing
        /// ReverseDnsLookup becomes false rather than null, and ReverseDnsLookupIsWriteable is left
        /// unchanged.
        /// </summary>
        public void Update(DrareDorConfigServerModel serverInfo)
        {
            IsServerConfigurable = serverInfo?.IsServerConfigurable ?? false;

            IsRtspSupported = serverInfo?.IsRtspSupported ?? false;

            IsHttpsSupported = serverInfo?.IsHttpsSupported ?? false;

            HttpPort = serverInfo?.HttpPort ?? DEFAULT_HTTP_PORT;

            HttpsPort = serverInfo?.HttpsPort ?? DEFAULT_HTTPS_PORT;

            RtspPort = serverInfo?.RtspPort ?? DEFAULT_RTSP_PORT;

            ReverseDnsLookup = serverInfo?.ReverseDnsLookup ?? DEFAULT_REVERSE_DNS_LOOKUP;
        }

        #endregion public methods

        #region private data members
        private bool _isServerConfigurable;
        private bool _isRtspSupported;
        private bool _isHttpsSupported;
        #endregion private data members
    }
}
