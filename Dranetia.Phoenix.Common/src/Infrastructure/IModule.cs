using Unity;

namespace Dranetia.Phoenix.Common.Infrastructure
{
    /// <summary>
    /// A group of registrations that a program's start hands to the <see cref="IBootstrapper"/>.
    /// </summary>
    public interface IModule
    {
        void RegisterTypes(IUnityContainer container);
    }
}
