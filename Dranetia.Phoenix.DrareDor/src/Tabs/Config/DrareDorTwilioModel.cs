/*
 * Holds Twilio SMS settings that can be copied from another instance or loaded from an
 * ISerConfigTwilio. It also gives value equality over the four settings. Equals and GetHashCode
 * use the same four fields, so models with equal settings hash alike.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
	using Common.Model;
    using Serenity.Interfaces;

    public class DrareDorTwilioModel : TwilioModel
	{
        public DrareDorTwilioModel()
        {

        }

        /// <summary>
        /// A null source leaves the values set by the base constructor.
        /// </summary>
        public DrareDorTwilioModel(DrareDorTwilioModel other)
            : this()
        {
            if (other != null)
            {
                this.FromNumber = other.FromNumber;
                this.AccountSID = other.AccountSID;
                this.AuthToken = other.AuthToken;
                this.IsSmsEnabled = other.IsSmsEnabled;                
            }
        }

		public void Update(ISerConfigTwilio twilioConfig)
        {
            if (twilioConfig != null)
            {
                FromNumber = twilioConfig.FromNumber;
                // The service field ActSID maps to AccountSID here.
                AccountSID = twilioConfig.ActSID;
                AuthToken = twilioConfig.AuthToken;
                IsSmsEnabled = twilioConfig.IsSmsEnabled;
            }
        }

        public void Update(DrareDorTwilioModel twilioConfig)
        {
            if (twilioConfig != null)
            {
                FromNumber = twilioConfig.FromNumber;
                AccountSID = twilioConfig.AccountSID;
                AuthToken = twilioConfig.AuthToken;
                IsSmsEnabled = twilioConfig.IsSmsEnabled;
            }
        }

        public override void Clear()
        {
            base.Clear();

            this.FromNumber = "";
            this.AccountSID = "";
            this.AuthToken = "";
            // After Clear, SMS stays enabled while the three text settings are empty.
            this.IsSmsEnabled = true;            
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Neither class overloads == in the shown code, so this is a reference check on
            // object.
            if (this == obj)
            {
                return true;
            }

            var objAsTwilioModel = obj as DrareDorTwilioModel;
            if (objAsTwilioModel == null)
            {
                return false;
            }

            return true &&
                   FromNumber == objAsTwilioModel.FromNumber &&
                   AccountSID == objAsTwilioModel.AccountSID &&
                   AuthToken == objAsTwilioModel.AuthToken &&
                   IsSmsEnabled == objAsTwilioModel.IsSmsEnabled;
        }

        public override int GetHashCode()
        {
            int hash = 13;

            unchecked
            {
                // A null string makes the lifted sum null, so ?? keeps hash unchanged and the
                // field adds nothing. With all three strings null and IsSmsEnabled true, the
                // result is 13 * 7 + 1 = 92.
                hash = ((hash * 7) + FromNumber?.GetHashCode()) ?? hash;
                hash = ((hash * 7) + AccountSID?.GetHashCode()) ?? hash;
                hash = ((hash * 7) + AuthToken?.GetHashCode()) ?? hash;
                hash = (hash * 7) + IsSmsEnabled.GetHashCode();
            }

            return hash;
        }
    }
}
