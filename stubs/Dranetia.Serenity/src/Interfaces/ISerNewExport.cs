// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerNewExport
    {
        System.Collections.Generic.IList<ISerNewExportClip> Export_Clips { get; }

        string Name { get; set; }

        string Protect { get; set; }
    }
}
