using System;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// What is still to be posted to the server for a marker. The map editor names the flags New/Modified/Deleted,
    /// the marker model Added/Updated/Removed: each pair is one flag.
    /// </summary>
    [Flags]
    public enum MapMarkerStatus
    {
        Unchanged = 0,
        Unmodified = Unchanged,
        New = 1,
        Added = New,
        Modified = 2,
        Updated = Modified,
        Deleted = 4,
        Removed = Deleted
    }

    /// <summary>
    /// The kind of server resource a map marker or map entry stands for.
    /// </summary>
    public enum MapResourceType
    {
        Unknown,
        DataSource,
        Drawing,
        AccessPoint,
        AlarmInput,
        Device
    }
}
