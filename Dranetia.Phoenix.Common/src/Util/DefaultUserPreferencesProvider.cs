using System;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DataTypes.Dtos;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// The preferences of a program that keeps none of its own (the configuration app): the defaults, which never
    /// change.
    /// </summary>
    public class DefaultUserPreferencesProvider : IUserPreferencesProvider
    {
        public event EventHandler<UserPreferencesChangedEventArgs> UserPreferencesChanged
        {
            add { }
            remove { }
        }

        public bool IsFeedbackOverlayEnabled => false;

        public bool ShowTimelineTimestamp => true;
    }
}
