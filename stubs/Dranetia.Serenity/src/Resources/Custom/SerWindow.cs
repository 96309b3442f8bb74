// Stand-in for the video server's client SDK (Dranetia.Serenity): a window of a saved workspace.
namespace Dranetia.Serenity.Resources.Custom
{
    using Dranetia.Serenity.Interfaces.Custom;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    public class SerWindow : ISerWindow, ICloneable
    {
        /// <summary>A copy with its own list of copied tabs.</summary>
        public object Clone()
        {
            var clone = (SerWindow)MemberwiseClone();
            clone.Tabs = Tabs?.Select(t => (ISerTab)t.Clone()).ToList();
            return clone;
        }

        public Dranetia.Phoenix.Common.Constants.PrimeDockPosition DockPosition { get; set; }

        public double Height { get; set; }

        public Guid Id { get; set; }

        public bool IsFullScreenTabMode { get; set; }

        public double Left { get; set; }

        public int SelectedTabIndex { get; set; }

        public IList<ISerTab> Tabs { get; set; } = new List<ISerTab>();

        public double Top { get; set; }

        public double Width { get; set; }

        public WindowState WindowState { get; set; }

        public WindowType WindowType { get; set; }

        public int ZIndex { get; set; }
    }
}
