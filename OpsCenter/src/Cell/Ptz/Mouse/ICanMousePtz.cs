/*
 * A PTZ-capable cell that also has a Tucson controller and a size. It adds an always-on mouse PTZ
 * flag and a hook for user playback actions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse
{
	public interface ICanMousePtz : ICanPtz, IHaveTucsonController, IHaveSize
    {
	    bool IsMousePtzAlwaysOn { get; }
	    bool OnPerformingUserPlaybackAction(UserPlaybackAction action);

    }
}
