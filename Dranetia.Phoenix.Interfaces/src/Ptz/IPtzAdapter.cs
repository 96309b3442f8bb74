using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Interfaces.Units;

namespace Dranetia.Phoenix.Interfaces.Ptz
{
    /// <summary>
    /// Drives a PTZ camera (a server PTZ controller, or the client-side immersive view) for a cell.
    /// </summary>
    public interface IPtzAdapter
    {
        ILimits Limits { get; }

        ILimit PresetIndexRange { get; }

        int? Z { get; }

        bool IsClickToCenterAvailable { get; }

        bool IsRefreshPresetsAndPatternsAvailable { get; }

        bool CanLock { get; }

        Task PTZ(int? vx = null, int? vy = null, int? vz = null, int? xOffset = null, int? yOffset = null, int? zOffset = null);

        Task PTZ(int? vx, int? vy, int? vz, int? xOffset, int? yOffset, int? zOffset, int? focusAbsolute,
            int? focusVelocity, int? irisAbsolute, int? irisVelocity);

        Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.None, Action displayIndicatorAction = null);

        Task Center(Point pointPercents, int rotation, CenterOnPointMode mode = CenterOnPointMode.None, Action displayIndicatorAction = null);

        Task ZoomAbsolute(int z);

        Task Iris(int? irisAbsolute, int? irisVelocity);

        Task Focus(int? focusAbsolute, int? focusVelocity);

        Task<ISet<IPreset>> GetPtzPresetsAsync();

        Task<bool> HasAddPresetPermission();

        Task<bool> AddPreset(int index);

        Task<bool> HasAddDigitalPresetPermission();

        Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description = null);

        Task<bool> HasTriggerPresetPermission();

        Task TriggerPreset(int index);

        Task<ISet<IPreset>> GetPtzPatternsAsync();

        Task<bool> HaltPatterns();

        Task RefreshPresetsAndPatterns();

        Task Connect();

        Task Disconnect();

        Task Lock(TimeSpan? expireTime);

        Task Unlock();

        Task<ILockState> GetLockState();
    }

    /// <summary>Gives a cell the PTZ adapter of its data source.</summary>
    public interface IPtzAdapterProvider
    {
        /// <summary>The adapter made before for this data source, or a new one.</summary>
        Task<IPtzAdapter> GetPtzAdapterFromCache();

        Task<IPtzAdapter> GetPtzAdapter();

        /// <summary>A new adapter, made without the cache.</summary>
        Task<IPtzAdapter> GetPtzAdapterDirect();
    }

    /// <summary>Presets of a camera, with the permissions to add and call them up.</summary>
    public interface IPresetProvider
    {
        Task<ISet<IPreset>> GetPtzPresetsAsync();

        Task<bool> HasAddPresetPermission();

        Task<bool> AddPreset(int index);

        Task<bool> HasAddDigitalPresetPermission();

        Task<bool> AddDigitalPreset(string name, double x, double y, double z, string description = null);

        Task<bool> HasTriggerPresetPermission();

        Task TriggerPreset(int index);
    }
}
