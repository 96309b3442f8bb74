/*
 * Carries one decoder error as a messenger message: a short error text and a separate detail text,
 * both fixed once constructed.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class DecoderErrorMessage : MessageBase
    {
        public DecoderErrorMessage(string errorText, string errorDetailText)
        {
            Text = errorText;
            ErrorDetailText = errorDetailText;
        }

        public string Text { get; private set; }
        public string ErrorDetailText { get; private set; }

    }
}
