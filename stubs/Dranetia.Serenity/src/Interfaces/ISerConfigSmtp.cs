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

        int Timeout { get; set; }

        string Username { get; set; }

        bool ValidateCert { get; set; }

        Task<bool> ValidateSmtpServer(string mailTo);
    }
}
