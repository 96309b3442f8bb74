/*
 * Callback that receives a launch reply status by reply ID, along with a device and monitor ID.
 */
using System;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher
{
    public interface IHandlesLaunchReplyStatus
    {
        void HandleReplyStatus(Guid replyId, LaunchReplyStatus status, string deviceId, string monitorId);
    }
}
