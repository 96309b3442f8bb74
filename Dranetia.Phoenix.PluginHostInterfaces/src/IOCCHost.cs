using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.PluginHostInterfaces
{
    /// <summary>Streams and notifications the host offers every plug-in.</summary>
    public interface IOCCHost1
    {
        void InitiateStreams(List<string> cameraList);

        void RegisterForOnScreenNotifications(bool send);

        void RegisterForThumbnailPreference(bool send);
    }

    /// <summary>Access to the video systems the client is logged in to.</summary>
    public interface IOCCHostSerenity
    {
        string GetAuthToken();

        string GetBaseURI();

        List<SystemInfo> GetConnectedSystems();
    }

    public interface IOCCHostJoystick
    {
        void RegisterForJoystickNotifications(bool send);

        void SetJoystickLimits(int xMin, int xMax, int yMin, int yMax, int zMin, int zMax, int uMin, int uMax);

        void EscJoystick();
    }

    public interface IOCCHostRegisterForDragDrop
    {
        void RegisterForDragDrop(bool send);
    }

    public interface IOCCHostGeneral
    {
        void StoreCredentials(string credentials);

        /// <summary>Shows the content in the host's cells.</summary>
        void LaunchContent(LaunchContent content);

        void LaunchContentList(List<LaunchContent> contents);
    }

    public interface IOCCHostOverlay
    {
    }

    public interface IOCCHostLookupDatasourceIDs
    {
        List<string> LookupDatasourceIDs(string number);
    }
}
