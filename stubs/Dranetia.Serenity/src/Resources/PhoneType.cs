// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code names.
namespace Dranetia.Serenity.Resources
{
    /// <summary>The kind of a user's phone number.</summary>
    public enum PhoneType
    {
        Mobile,
        Home,
        Work,
        Other
    }
}
