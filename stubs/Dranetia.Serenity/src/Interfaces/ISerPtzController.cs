// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerPtzController
    {
        bool CanLock { get; }

        Task ClickToCenter(int xAbsoluteOffset, int arg1, int arg2);

        Task Connect();

        Task Disconnect();

        Task Focus(int? focusAbsolute, int? focusVelocity);

        Task<SerPtzLockState> GetPtzLock();

        Task<SerPtzPatterns> GetPtzPatternsAsync();

        Task<SerPtzPresets> GetPtzPresetsAsync();

        Task<ISerUser> GetPtzUser();

        Task Iris(int? irisAbsolute, int? irisVelocity);

        bool IsClickToCenterAvailable { get; }

        bool IsRefreshPresetsAndPatternsAvailable { get; }

        SerPtzLimits Limits { get; }

        bool Locked { get; }

        Dranetia.Phoenix.Interfaces.Units.ILimit PresetIndexRange { get; }

        Task PTZ(int? vx = default, int? vy = default, int? vz = default, int? xOffset = default, int? yOffset = default, int? zOffset = default, int? focusAbsolute = default, int? focusVelocity = default, int? irisAbsolute = default, int? irisVelocity = default);

        event System.EventHandler<PtzEventArgs> PtzStarted;

        event System.EventHandler<PtzEventArgs> PtzStopped;

        Task RefreshPresetsAndPatterns();

        Task SetPtzLock(SerPtzLockState lockState);

        int? z { get; }

        Task ZoomAbsolute(int z);

        /// <summary>The camera's absolute pan and tilt; null when it reports none (not a PTZ camera).</summary>
        int? x { get; }

        int? y { get; }
    }
}
