using System;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>Notifications and state that the host exchanges with a plug-in.</summary>
    public interface IOCCPlugin1
    {
        string GetPluginState();

        void SetPluginState(string pluginState);

        void OnCameraOnScreeen(string cameraId, bool onScreen);

        void OnThumbnailPreferenceNotification(bool show);
    }

    public interface IOCCPluginGeneral
    {
        bool RequiresCredentials { get; }

        void Login(string credentials);

        void Logout();
    }

    public interface IOCCPluginReserved
    {
        void ReservedSetDataSource(string dataSourceId, string number);
    }

    public interface IOCCPluginJoystick
    {
        void OnJoystickNotification(int X, int Y, int Z, int U);
    }

    /// <summary>A plug-in drawn over a video cell, told about that cell's video.</summary>
    public interface IOCCPluginOverlay
    {
        void OnVideoPlayPause(string dataSourceId, string number, bool live, bool playing, DateTime utcTime);

        void OnVideoRemoved();

        void OnVideoTimer(DateTime utcTime);
    }
}
