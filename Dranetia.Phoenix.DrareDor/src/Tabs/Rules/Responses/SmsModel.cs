namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Validation;

    /// <summary>
    /// An SMS recipient tag; it counts as valid when it names a user or carries a phone number that
    /// passes validation.
    /// </summary>
    public class SmsModel : RuleRecipientTagModel
    {
        private readonly PhoneNumberValidation _phoneValidator = new PhoneNumberValidation();

        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Gets a value indicating whether a phone number is set.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                // Only a non-empty number makes the tag selectable, even when a username is set.
                return !string.IsNullOrEmpty(Number);
            }
        }

        /// <summary>
        /// Gets a flag indicating if the sms recipient is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // A set username is enough on its own, so an invalid or empty number does not
                // trigger the warning for a named user.
                return !string.IsNullOrEmpty(Username) || _phoneValidator.IsValid(Number);
            }
        }

        /// <summary>
        /// Gets the tool tip to display if the sms recipient is not valid.
        /// </summary>
        public override string WarningToolTip
        {
            get
            {
                // Shown when IsValid is false, meaning no username and a number that fails
                // validation.
                return PhoenixStrings.UserDoesNotHaveValidSmsTooltip;
            }
        }
    }
}
