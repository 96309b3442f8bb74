using System;

namespace Dranetia.Phoenix.DataTypes.Dtos
{
    /// <summary>Tells that the operator's preferences have changed.</summary>
    public class UserPreferencesChangedEventArgs : EventArgs
    {
    }
}
