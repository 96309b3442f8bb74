using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// A member model specific to DrareDor
    /// </summary>
    public class DrareDorMemberModel : MemberModel
    {
        #region Constructors

        /// <summary>
        /// Create a new <see cref="DrareDorMemberModel" />.
        /// </summary>
        public DrareDorMemberModel()
        {
            // Defaults for a member not yet known to the service; the copy constructors below run
            // this first and then overwrite the values.
            State = MemberState.Unknown;
            // The default bandwidth is 100000, in whatever unit the member's Bandwidth uses.
            Bandwidth = 100000;
            Port = DEFAULT_PORT;
            RtspCapability = ProtocolType.All;
            IsNewMember = true;
        }

        /// <summary>
        /// Create a new <see cref="DrareDorMemberModel" /> from a <see cref="ISerMember" />
        /// </summary>
        /// <param name="serMember">The member to create this from</param>
        public DrareDorMemberModel(ISerMember serMember) : this()
        {
            // A null member keeps these defaults, including IsNewMember true.
            if (serMember != null)
            {
                ID = serMember.ID;
                Name = serMember.Name;
                UserName = serMember.UserName;
                Password = serMember.Password;
                Host = serMember.Host;
                State = serMember.State;
                Bandwidth = serMember.Bandwidth;
                Port = serMember.Port;
                RtspCapability = serMember.RtspCapability;
                // A member read from the service already exists, so it is not new.
                IsNewMember = false;
            }
        }

        /// <summary>
        /// Create a new <see cref="DrareDorMemberModel" /> from another member model
        /// </summary>
        /// <param name="memberModel">The member to create this from</param>
        public DrareDorMemberModel(DrareDorMemberModel memberModel) : this()
        {
            if (memberModel != null)
            {
                // Update copies IsNewMember too, so a copy keeps the source member's new or
                // existing status.
                Update(memberModel);
            }
        }

        #endregion Constructors

        /// <summary>
        /// Updates this member with the data from the provided member
        /// </summary>
        /// <param name="memberModel">The member to update from</param>
        /// <returns>True if the update succeeded, or false otherwise</returns>
        public bool Update(DrareDorMemberModel memberModel)
        {
            // Returns false and changes nothing when given null.
            if (memberModel == null)
            {
                return false;
            }
            ID = memberModel.ID;
            Name = memberModel.Name;
            UserName = memberModel.UserName;
            Password = memberModel.Password;
            Host = memberModel.Host;
            State = memberModel.State;
            Bandwidth = memberModel.Bandwidth;
            Port = memberModel.Port;
            RtspCapability = memberModel.RtspCapability;
            IsNewMember = memberModel.IsNewMember;
            return true;
        }


        /// <summary>
        /// For example, host "srv" with the default port gives "srv:443". A null Host gives ":443".
        /// </summary>
        public string HostAndPort => $"{Host}:{Port}";

        /// <summary>
        /// Rather or not this is a new SerMember
        /// </summary>
        public bool IsNewMember
        {
            get => _isNewMember;
            set => Set(ref _isNewMember, value, nameof(IsNewMember));
        }
        #region Private Members

        /// <summary>
        /// Used as the port for new members; a member read from the service takes its own port.
        /// </summary>
        private const int DEFAULT_PORT = 443;

        private bool _isNewMember;

        #endregion Private Members
    }
}
