using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.Common.Collections
{
    /// <summary>Orders texts so that numbers inside them sort by value ("Camera 2" before "Camera 10").</summary>
    public class StringNaturalComparer : IComparer<string>
    {
        public int Compare(string x, string y) => x.NaturalCompare(y);
    }
}
