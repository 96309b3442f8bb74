// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;

    public interface ISerConfigSmartCompression
    {
        bool CanEdit { get; }

        SmartCompressionLevel Level { get; set; }

        int? PrimaryDynamicGop { get; set; }

        Task<bool> SaveAsync();

        int? SecondaryDynamicGop { get; set; }

        int? TertiaryDynamicGop { get; set; }

        int? MaxPrimaryDynamicGop { get; }

        int? MaxSecondaryDynamicGop { get; }

        int? MaxTertiaryDynamicGop { get; }

        int? MinPrimaryDynamicGop { get; }

        int? MinSecondaryDynamicGop { get; }

        int? MinTertiaryDynamicGop { get; }
    }
}
