// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerUserAccount
    {
        bool AllowRunAs { get; }

        bool BypassLdap { get; }

        bool CanEdit { get; }

        bool Enabled { get; }

        bool IsWritableFieldReadOnly(string arg0);

        bool PasswordExpirationDisabled { get; }
    }
}
