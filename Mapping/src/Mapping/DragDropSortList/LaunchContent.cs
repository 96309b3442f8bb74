/*
 * Serializable base for dragged launch payloads, with a string map that may be null.
 */
using System;
using System.Collections.Generic;

namespace Mapping.DragDropSortList
{    
    [Serializable]
    public abstract class LaunchContent
    {
        public IDictionary<string, string> ReservedParams { get; set; }
    }
}
