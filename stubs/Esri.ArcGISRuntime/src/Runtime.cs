// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime namespace: the runtime's set-up calls and the load state
// of loadable resources (maps, layers, tables), which this stand-in loads at once from what it was given.
using System;
using System.Threading.Tasks;

namespace Esri.ArcGISRuntime
{
    public static class ArcGISRuntimeEnvironment
    {
        public static string License { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void SetLicense(string licenseKey)
        {
            License = licenseKey;
        }

        public static void Initialize()
        {
            IsInitialized = true;
        }
    }

    public enum LoadStatus
    {
        Loaded,
        Loading,
        FailedToLoad,
        NotLoaded
    }

    public interface ILoadable
    {
        LoadStatus LoadStatus { get; }

        Exception LoadError { get; }

        event EventHandler Loaded;

        Task LoadAsync();
    }

    /// <summary>Base of the loadable resources: loading holds no I/O here, so it completes at once.</summary>
    public abstract class Loadable : ILoadable
    {
        public LoadStatus LoadStatus { get; protected set; } = LoadStatus.NotLoaded;

        public Exception LoadError { get; protected set; }

        public event EventHandler Loaded;

        public virtual Task LoadAsync()
        {
            if (LoadStatus != LoadStatus.Loaded)
            {
                LoadStatus = LoadStatus.Loaded;
                Loaded?.Invoke(this, EventArgs.Empty);
            }
            return Task.CompletedTask;
        }
    }
}
