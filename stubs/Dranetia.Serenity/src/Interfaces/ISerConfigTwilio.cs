// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;

    public interface ISerConfigTwilio
    {
        string ActSID { get; set; }

        string AuthToken { get; set; }

        string FromNumber { get; set; }

        bool IsSmsEnabled { get; set; }

        Task<bool> SaveAsync();

        Task<bool> ValidateSmsServer(string smsTo);
    }
}
