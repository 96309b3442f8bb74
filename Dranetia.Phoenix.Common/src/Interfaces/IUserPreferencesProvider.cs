using System;
using Dranetia.Phoenix.DataTypes.Dtos;

namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// The user's preferences that cells and timelines read, and the event raised when one changes.
    /// </summary>
    public interface IUserPreferencesProvider
    {
        event EventHandler<UserPreferencesChangedEventArgs> UserPreferencesChanged;

        bool IsFeedbackOverlayEnabled { get; }

        bool ShowTimelineTimestamp { get; }
    }
}
