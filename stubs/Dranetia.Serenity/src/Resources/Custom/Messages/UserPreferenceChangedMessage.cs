// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Resources.Custom.Messages
{
    public class UserPreferenceChangedMessage
    {
        public string UserPreferenceName { get; set; }

        public object UserPreferenceValue { get; set; }
    }
}
