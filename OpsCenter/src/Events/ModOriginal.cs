/*
 * Plain data holder with public string fields for layout, number and name.
 */
using System.Diagnostics.CodeAnalysis;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Events
{
    public class ModOriginal
    {
        public string layout;
        public string number;
        public string name;
    }
}
