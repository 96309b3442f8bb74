namespace Dranetia.Phoenix.Common.Infrastructure
{
    /// <summary>
    /// Fills a program's container from its modules and makes it the service locator.
    /// </summary>
    public interface IBootstrapper
    {
        IBootstrapper RegisterModule<T>() where T : IModule, new();

        void ConfigureServiceLocator();
    }
}
