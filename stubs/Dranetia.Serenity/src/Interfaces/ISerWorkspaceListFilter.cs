// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerWorkspaceListFilter
    {
        int CategoryType { get; set; }

        string FilterText { get; set; }

        object Clone();
    }
}
