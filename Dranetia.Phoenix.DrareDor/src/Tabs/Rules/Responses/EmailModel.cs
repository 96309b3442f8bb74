namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Validation;

    /// <summary>
    /// An e-mail recipient tag; it counts as valid when it names a user or carries an address that
    /// passes validation.
    /// </summary>
    public class EmailModel : RuleRecipientTagModel
    {
        private readonly EmailAddressValidation _emailAddressValidator = new EmailAddressValidation();

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets a value indicating whether an email address is set.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                // Only a non-empty address makes the tag selectable, even when a username is set.
                return !string.IsNullOrEmpty(Email);
            }
        }

        /// <summary>
        /// Gets a flag indicating if the email recipient is valid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // A set username is enough on its own, so a missing address does not trigger the
                // warning for a named user.
                return !string.IsNullOrEmpty(Username) || _emailAddressValidator.IsValid(Email);
            }
        }

        /// <summary>
        /// Gets the tool tip to display if the email recipient is not valid.
        /// </summary>
        public override string WarningToolTip
        {
            get
            {
                // Shown when IsValid is false, meaning no username and an address that fails
                // validation.
                return PhoenixStrings.UserDoesNotHaveEmailAddressTooltip;
            }
        }
    }
}
