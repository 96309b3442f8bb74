using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Where a plug-in window was docked: what the plug-in last asked for. A field that holds none is
    /// <see cref="Empty"/>.
    /// </summary>
    public struct DockInfo : IEquatable<DockInfo>
    {
        public static readonly DockInfo Empty = default(DockInfo);

        public DockInfo(Option<Dock> anchorPosition, double percentage, int minWidthAndHeight, int maxWidthAndHeight)
        {
            AnchorPosition = anchorPosition;
            Percentage = percentage;
            MinWidthAndHeight = minWidthAndHeight;
            MaxWidthAndHeight = maxWidthAndHeight;
            IsSet = true;
        }

        public Option<Dock> AnchorPosition { get; }

        public double Percentage { get; }

        public int MinWidthAndHeight { get; }

        public int MaxWidthAndHeight { get; }

        private bool IsSet { get; }

        public bool Equals(DockInfo other) => IsSet == other.IsSet && Equals(AnchorPosition, other.AnchorPosition) &&
            Percentage.Equals(other.Percentage) && MinWidthAndHeight == other.MinWidthAndHeight && MaxWidthAndHeight == other.MaxWidthAndHeight;

        public override bool Equals(object obj) => obj is DockInfo other && Equals(other);

        public override int GetHashCode() => (IsSet, Percentage, MinWidthAndHeight, MaxWidthAndHeight).GetHashCode();

        public static bool operator ==(DockInfo left, DockInfo right) => left.Equals(right);

        public static bool operator !=(DockInfo left, DockInfo right) => !left.Equals(right);
    }
}
