// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerConfigVideoEncoding
    {
        int Bitrate { get; set; }

        System.Collections.Generic.Dictionary<Dranetia.Serenity.Enums.StreamFormat, IVideoEncodingConfigurationOption> ConfigurationOptions { get; }

        Dranetia.Serenity.Enums.StreamFormat Format { get; set; }

        float Framerate { get; set; }

        int? Gop { get; set; }

        string MulticastIP { get; set; }

        int MulticastPort { get; set; }

        string Name { get; set; }

        Dranetia.Serenity.Enums.EncoderProfile? Profile { get; set; }

        string RateControl { get; set; }

        SerResolution Resolution { get; set; }

        Task<Utils.SerenityResponse> SaveAsync();

        VideoStreamSourceType Stream { get; }
    }
}
