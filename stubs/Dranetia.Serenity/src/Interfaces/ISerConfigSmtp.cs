// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigSmtp
    {
        string FromAddress { get; set; }

        string Host { get; set; }

        bool IsSmtpsEnabled { get; set; }

        string Password { get; set; }

        int Port { get; set; }

        Task<bool> SaveAsync();

        object Timeout { get; set; }

        object Username { get; set; }

        object ValidateCert { get; set; }

        Task<bool> ValidateSmtpServer(string mailTo);
    }
}
