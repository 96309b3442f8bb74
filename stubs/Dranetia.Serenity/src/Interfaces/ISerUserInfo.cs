// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerUserInfo
    {
        string FirstName { get; }

        string LastName { get; }

        string Name { get; }
    }
}
