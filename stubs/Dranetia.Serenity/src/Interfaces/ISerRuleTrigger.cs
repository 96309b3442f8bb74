// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    public interface ISerRuleTrigger
    {
        System.Collections.Generic.List<Dranetia.Serenity.Resources.SerResourceRef> ResourceRefs { get; }

        string SituationType { get; }
    }
}
