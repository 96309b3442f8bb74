using System.Threading.Tasks;

namespace Dranetia.Phoenix.Interfaces.Ptz
{
    /// <summary>A PTZ preset (or pattern) of a camera that the operator can call up.</summary>
    public interface IPreset
    {
        string Id { get; }

        string Name { get; }

        string Description { get; }

        bool CanDelete { get; }

        bool CanReposition { get; }

        Task Trigger();

        Task<bool> Delete();

        Task<bool> Reposition();
    }
}
