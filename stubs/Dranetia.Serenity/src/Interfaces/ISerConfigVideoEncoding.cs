// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerConfigVideoEncoding
    {
        int Bitrate { get; set; }

        object ConfigurationOptions { get; }

        object Format { get; set; }

        float Framerate { get; set; }

        int Gop { get; set; }

        string MulticastIP { get; set; }

        int MulticastPort { get; set; }

        string Name { get; set; }

        object Profile { get; set; }

        string RateControl { get; set; }

        SerResolution Resolution { get; set; }

        Task<bool> SaveAsync();

        VideoStreamSourceType Stream { get; }
    }
}
