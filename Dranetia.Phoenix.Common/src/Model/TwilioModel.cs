using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// The SMS (Twilio) settings of a system: sender number, account, token and whether SMS is on.
    /// </summary>
    public class TwilioModel : SeObservableObject
    {
        private string _fromNumber;
        private string _accountSid;
        private string _authToken;
        private bool _isSmsEnabled;

        public string FromNumber { get => _fromNumber; set => Set(ref _fromNumber, value); }

        public string AccountSID { get => _accountSid; set => Set(ref _accountSid, value); }

        public string AuthToken { get => _authToken; set => Set(ref _authToken, value); }

        public bool IsSmsEnabled { get => _isSmsEnabled; set => Set(ref _isSmsEnabled, value); }

        public virtual void Clear()
        {
            IsSmsEnabled = false;
        }

        /// <summary>True when the sender number and the account are filled in (the token is checked apart).</summary>
        public virtual bool IsValid => !string.IsNullOrWhiteSpace(FromNumber) && !string.IsNullOrWhiteSpace(AccountSID);
    }
}
