using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components.Panels
{
    /// <summary>
    /// The grid that lays out the cells of a tab; a derived panel learns when a cell moves to another row or column.
    /// </summary>
    public class CellLayoutPanel : Grid
    {
        private static readonly DependencyPropertyDescriptor[] Placement =
        {
            DependencyPropertyDescriptor.FromProperty(RowProperty, typeof(UIElement)),
            DependencyPropertyDescriptor.FromProperty(ColumnProperty, typeof(UIElement)),
            DependencyPropertyDescriptor.FromProperty(RowSpanProperty, typeof(UIElement)),
            DependencyPropertyDescriptor.FromProperty(ColumnSpanProperty, typeof(UIElement))
        };

        private readonly Dictionary<DependencyObject, EventHandler> _handlers = new Dictionary<DependencyObject, EventHandler>();

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            EventHandler handler;
            if (visualRemoved != null && _handlers.TryGetValue(visualRemoved, out handler))
            {
                foreach (var descriptor in Placement)
                {
                    descriptor.RemoveValueChanged(visualRemoved, handler);
                }
                _handlers.Remove(visualRemoved);
            }
            if (visualAdded != null && !_handlers.ContainsKey(visualAdded))
            {
                var container = visualAdded;
                handler = (s, e) => OnRowOrColumnChanged(container);
                foreach (var descriptor in Placement)
                {
                    descriptor.AddValueChanged(container, handler);
                }
                _handlers.Add(container, handler);
            }
        }

        /// <summary>
        /// Called when a child's row, column or span changes.
        /// </summary>
        protected virtual void OnRowOrColumnChanged(DependencyObject container)
        {
            InvalidateArrange();
        }

        /// <summary>
        /// Keeps one equal row and one equal column for each row and column its cells reach (a cell's row, column and spans).
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            int rows = 1, columns = 1;
            foreach (UIElement child in InternalChildren)
            {
                rows = Math.Max(rows, GetRow(child) + GetRowSpan(child));
                columns = Math.Max(columns, GetColumn(child) + GetColumnSpan(child));
            }
            while (RowDefinitions.Count != rows)
            {
                if (RowDefinitions.Count < rows) RowDefinitions.Add(new RowDefinition()); else RowDefinitions.RemoveAt(rows);
            }
            while (ColumnDefinitions.Count != columns)
            {
                if (ColumnDefinitions.Count < columns) ColumnDefinitions.Add(new ColumnDefinition()); else ColumnDefinitions.RemoveAt(columns);
            }
            return base.MeasureOverride(constraint);
        }
    }
}
