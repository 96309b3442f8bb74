/*
 * Serializable data-source launch content. The sequence list's drop handler accepts only this type
 * and its subclasses.
 */
using System;

namespace Mapping.DragDropSortList
{
    [Serializable]
    public class LaunchDataSource : LaunchContent
    {
        public string DataSourceId { get; set; }
        public TimeSpan? LoopDuration { get; set; }

        public bool IsPlaying { get; set; }
        public DateTime? StartTimeUtc { get; set; }
    }
}
