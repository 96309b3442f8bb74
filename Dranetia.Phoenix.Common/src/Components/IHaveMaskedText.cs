namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A control that holds a secret (a password box): the view hands it to the view model, which reads the text only
    /// when it needs it, so the secret is never bound.
    /// </summary>
    public interface IHaveMaskedText
    {
        string MaskedText { get; }

        /// <summary>The box that must repeat this secret (a confirmation box), if any.</summary>
        IHaveMaskedText ConfirmPasswordProvider { get; }

        void Clear();

        void SetFocus();

        /// <summary>Whether the user changed the secret since the box was filled.</summary>
        bool IsPasswordChanged { get; }

        /// <summary>Marks the box as needing attention (e.g. a required secret that is empty).</summary>
        void UpdateIsWarningMode(bool isWarningMode);
    }
}
