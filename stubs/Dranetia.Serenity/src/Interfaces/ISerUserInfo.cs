// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerUserInfo : Dranetia.Phoenix.Interfaces.User.IEmployeeInfo
    {
        string FirstName { get; }

        string LastName { get; }

        string Name { get; }

        /// <summary>The system the user is logged in to.</summary>
        string SystemId { get; }
    }
}
