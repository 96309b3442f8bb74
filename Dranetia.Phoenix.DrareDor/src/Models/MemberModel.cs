using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// The Base class for a SerMember.
    /// </summary>
    public class MemberModel : SeObservableObject
    {
        #region Constructors

        /// <summary>
        /// Create a new <see cref="MemberModel"/>.
        /// </summary>
        public MemberModel()
        {
        }

        #endregion Constructors

        #region Properties

        #region ID
        /// <summary>
        /// The ID of this <see cref="MemberModel"/>.
        /// </summary>
        public string ID
        {
            // All setters go through Set, so bindings are notified only when a value actually
            // changes.
            get => _id;
            set => Set(ref _id, value, nameof(ID));
        }
        #endregion ID

        #region Name
        /// <summary>
        /// The name of this <see cref="MemberModel"/>.
        /// </summary>
        public string Name
        {
            get => _name;
            set => Set(ref _name, value, nameof(Name));
        }
        #endregion Name

        #region UserName
        /// <summary>
        /// The username of this <see cref="MemberModel"/>.
        /// </summary>
        public string UserName
        {
            get => _username;
            set => Set(ref _username, value, nameof(UserName));
        }
        #endregion UserName

        #region Password
        /// <summary>
        /// The Password of this <see cref="MemberModel"/>.
        /// </summary>
        public string Password
        {
            // Holds the member's password as plain text, and it is copied by every member copy
            // path.
            get => _password;
            set => Set(ref _password, value, nameof(Password));
        }
        #endregion Password

        #region Host
        /// <summary>
        /// The host of this <see cref="MemberModel"/>.
        /// </summary>
        public string Host
        {
            get => _host;
            set => Set(ref _host, value, nameof(Host));
        }
        #endregion Host

        #region State
        /// <summary>
        /// The State of this <see cref="MemberModel"/>.
        /// </summary>
        public MemberState State
        {
            get => _state;
            set => Set(ref _state, value, nameof(State));
        }
        #endregion State

        #region Bandwidth

        /// <summary>
        /// The bandwidth of this <see cref="MemberModel"/>.
        /// </summary>
        public int Bandwidth
        {
            // No unit or range is enforced here; any int is accepted.
            get => _bandWidth;
            set => Set(ref _bandWidth, value, nameof(Bandwidth));
        }

        #endregion Bandwidth

        #region Port

        /// <summary>
        /// The Port of this <see cref="MemberModel"/>.
        /// </summary>
        public int Port
        {
            get => _port;
            set => Set(ref _port, value, nameof(Port));
        }

        #endregion Port

        #region RtspCapability

        /// <summary>
        /// Gets the RtspCapability of this <see cref="MemberModel"/>.
        /// </summary>
        public ProtocolType RtspCapability
        {
            // Selects which streaming protocols the member supports, using the ProtocolType value.
            get => _rtspCapability;
            set => Set(ref _rtspCapability, value, nameof(RtspCapability));
        }

        #endregion RtspCapability

        #endregion Properties

        #region Private Members

        /// <summary>
        /// Fields keep their C# defaults until set: null strings, zero numbers and the default enum
        /// values.
        /// </summary>
        private MemberState _state;
        private string _id;
        private string _host;
        private string _name;
        private string _username;
        private string _password;
        private int _bandWidth;
        private int _port;
        private ProtocolType _rtspCapability;

        #endregion Private Members
    }
}
