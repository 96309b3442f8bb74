namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Enum containing values representing the different states in which both
    /// a password, and a 'confirmation of password' can exect as.
    /// </summary>
    public enum PasswordConfirmationState
    {
        /// <summary>
        /// Password content validated as correct.
        /// </summary>
        VALID, 

        /// <summary>
        /// Password content is too short.
        /// </summary>
        TOO_SHORT, 

        /// <summary>
        /// Confirmation of password doesn't match password.
        /// </summary>
        MISMATCHED, 

        /// <summary>
        /// Confirmation and/or password is empty.
        /// </summary>
        EMPTY
    }
}
