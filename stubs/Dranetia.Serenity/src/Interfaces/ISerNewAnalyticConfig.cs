// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Resources;

    public interface ISerNewAnalyticConfig
    {
        float? MinConfidence { get; }
        string PtzPresetName { get; }
        SerResolution Size { get; }
    }
}
