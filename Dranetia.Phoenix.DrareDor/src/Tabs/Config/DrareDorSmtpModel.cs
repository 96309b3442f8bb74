using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// SMTP settings for the tools' config tab. Adds copying, loading from a server config,
    /// placeholder defaults and value equality on top of SmtpModel.
    /// </summary>
    public class DrareDorSmtpModel : SmtpModel
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DrareDorSmtpModel()
        {            
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="other"></param>
        public DrareDorSmtpModel(DrareDorSmtpModel other)
            : this()
        {
            // A null source leaves every property at the value set by the default constructor.
            if (other != null)
            {
                // Same eight fields as Update and Equals. A field added to one should be added to
                // all of them.
                FromAddress = other.FromAddress;
                Host = other.Host;
                Password = other.Password;
                Username = other.Username;
                IsSmtpsEnabled = other.IsSmtpsEnabled;
                ValidateCert = other.ValidateCert;
                Timeout = other.Timeout;
                Port = other.Port;
            }
        }
        
        /// <summary>
        /// Update's the SMTP config model 
        /// </summary>
        /// <param name="smtpConfig">Smtp config</param>
        public void Update(ISerConfigSmtp smtpConfig)
        {
            // A null config is ignored and the current values stay as they are.
            if (smtpConfig != null)
            {
                FromAddress = smtpConfig.FromAddress;
                Host = smtpConfig.Host;
                Password = smtpConfig.Password;
                Username = smtpConfig.Username;
                IsSmtpsEnabled = smtpConfig.IsSmtpsEnabled;
                ValidateCert = smtpConfig.ValidateCert;
                Timeout = smtpConfig.Timeout;
                Port = smtpConfig.Port;
            }
        }

        /// <summary>
        /// Update's the SMTP config model 
        /// </summary>
        /// <param name="smtpConfig">Smtp config</param>
        public void Update(DrareDorSmtpModel smtpConfig)
        {
            // A null model is ignored and the current values stay as they are.
            if (smtpConfig != null)
            {
                FromAddress = smtpConfig.FromAddress;
                Host = smtpConfig.Host;
                Password = smtpConfig.Password;
                Username = smtpConfig.Username;
                IsSmtpsEnabled = smtpConfig.IsSmtpsEnabled;
                ValidateCert = smtpConfig.ValidateCert;
                Timeout = smtpConfig.Timeout;
                Port = smtpConfig.Port;
            }
        }

        /// <summary>
        /// Clear SmtpModel
        /// </summary>
        public override void Clear()
        {
            // The base clear runs first, so the placeholder address, host, port 587 and plain SMTP
            // below override whatever it resets.
            base.Clear();

            FromAddress = "example@example.org";
            Host = "example.example.org";
            Port = 587;
            IsSmtpsEnabled = false;
        }

        /// <summary>
        /// Does a deep compare between this class and `obj`
        /// </summary>
        /// <param name="obj">The object to compare against</param>
        /// <returns>True if the other object is equal to this one, otherwise false</returns>
        public override bool Equals(object obj)
        {
            // Equality compares the same eight fields that the copy constructor and Update assign,
            // including the password.
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Only this type or a subclass can compare equal. A plain SmtpModel with the same
            // values returns false.
            DrareDorSmtpModel other = obj as DrareDorSmtpModel;

            // cast failed
            if (other == null)
            {
                return false;
            }

            // The static object.Equals handles null strings on either side, so two unset hosts
            // compare equal.
            return Equals(FromAddress, other.FromAddress)
                   && Equals(Host, other.Host)
                   && Equals(Password, other.Password)
                   && Equals(Username, other.Username)
                   && Equals(IsSmtpsEnabled, other.IsSmtpsEnabled)
                   && Equals(ValidateCert, other.ValidateCert)
                   && Equals(Timeout, other.Timeout)
                   && Equals(Port, other.Port);
        }

        /// <summary>
        /// Generate a hash code based on the current property values in the instance
        /// </summary>
        /// <returns>A hash code generated based on all the property values in the instance</returns>
        public override int GetHashCode()
        {
            // Seed 13 and multiplier 7 mix each field in turn. Equal instances give equal hashes
            // because the same fields are used as in Equals.
            int hash = 13;
            hash = (hash * 7) + FromAddress?.GetHashCode() ?? hash;
            hash = (hash * 7) + Host?.GetHashCode() ?? hash;
            hash = (hash * 7) + Password?.GetHashCode() ?? hash;
            hash = (hash * 7) + Username?.GetHashCode() ?? hash;
            hash = (hash * 7) + IsSmtpsEnabled.GetHashCode();
            hash = (hash * 7) + ValidateCert.GetHashCode();
            hash = (hash * 7) + Timeout.GetHashCode();
            hash = (hash * 7) + Port.GetHashCode();
            return hash;
        }
    }
}
