namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A secret that is already known (a saved password), handed on where a password box is expected.
    /// </summary>
    public class SimpleMaskedText : IHaveMaskedText
    {
        public SimpleMaskedText(string maskedText)
        {
            MaskedText = maskedText;
        }

        public string MaskedText { get; private set; }

        public IHaveMaskedText ConfirmPasswordProvider => null;

        public void Clear() => MaskedText = string.Empty;

        public void SetFocus() => ControlToSetFocus?.SetFocus();

        public bool IsPasswordChanged => false;

        public void UpdateIsWarningMode(bool isWarningMode)
        {
        }

        /// <summary>The password box that takes the focus in this secret's place.</summary>
        public IHaveMaskedText ControlToSetFocus { get; set; }
    }
}
