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
    }
}
