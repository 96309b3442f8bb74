/*
 * A ListBox that reorders its items by drag and drop and accepts dropped data sources. It exposes
 * its handlers through the DropHandler and DragHandler properties. OnApplyTemplate must find the
 * template part named scrollViewer before Loaded runs. Loaded then tunes the adorner layer over
 * the scroll content and forwards scroll changes as this control's ScrollChanged. Drop events pass
 * through IDragDropListControl into BeforeItemsRearranged and ItemsRearranged, while data-source
 * drops come in through HandleDroppedDataSources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Extensions;
using System.Collections.Generic;
using GongSolutions.Wpf.DragDrop;
using System.ComponentModel;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping.DragDropSortList
{ 
    public class SequenceListControl : ListBox, IDragDropListControl
    {
        public event ScrollChangedEventHandler ScrollChanged;

        private readonly ListControlDragDrop _dropHandler;
        private readonly ListControlDragHandler _dragHandler;
        private ScrollViewer _scrollViewer;
        public event System.EventHandler<BeforeDropArgs> BeforeItemsRearranged;
        public event System.EventHandler ItemsRearranged;
        public event System.EventHandler<DataSourceArgs> DataSourcesDropped;
        public SequenceListControl()
        {
            _dragHandler = new ListControlDragHandler();
            // The handler is the sequence-specific subclass, paired with ClipDragInsertAdorner,
            // and is exposed through the base type.
            _dropHandler = new SequenceListControlDropHandler(this, typeof(ClipDragInsertAdorner));
            Loaded += SequenceListControl_Loaded;
            // The descriptor reports SelectedItem changes from any source, including bindings and
            // code, not only clicks.
            DependencyPropertyDescriptor.FromProperty(SelectedItemProperty, typeof(SequenceListControl)).AddValueChanged(this, SelectedItemPropertyChanged);
        }

        /// <summary>
        /// Moves keyboard focus to the selected item's container. Nothing happens when the
        /// container is not generated or already has focus.
        /// </summary>
        private void SelectedItemPropertyChanged(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                ListBoxItem selectedListBoxItem = ItemContainerGenerator.ContainerFromItem(SelectedItem) as ListBoxItem;
                if (selectedListBoxItem != null && !selectedListBoxItem.IsFocused)
                {
                    selectedListBoxItem.Focus();
                }
            }
        }

        /// <summary>
        /// This does nothing unless the template supplied scrollViewer. Aliased edges and pixel
        /// snapping on the layer keep the insert line sharp.
        /// </summary>
        private void SequenceListControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_scrollViewer != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(ClipDragInsertAdorner.GetAdornedElement(_scrollViewer));
                RenderOptions.SetEdgeMode(layer, EdgeMode.Aliased);
                layer.SnapsToDevicePixels = true;

                _scrollViewer.ScrollChanged += scrollViewer_ScrollChanged;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A missing part, or one of another type, leaves the field null, which turns off the
            // Loaded setup.
            _scrollViewer = GetTemplateChild("scrollViewer") as ScrollViewer;
        }

        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The event is re-raised with the original sender, which is the ScrollViewer and not
            // this control.
            if (ScrollChanged != null)
            {
                ScrollChanged(sender, e);
            }
        }

        public ListControlDragDrop DropHandler
        {
            get { return _dropHandler; }
        }

        public ListControlDragHandler DragHandler
        {
            get { return _dragHandler; }
        }

        public void OnDropOccurred(IDropInfo dropInfo)
        {
            if (ItemsRearranged != null)
            {
                ItemsRearranged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called by SequenceListControlDropHandler with the filtered data sources. The list itself
        /// is not changed; subscribers decide what the drop does.
        /// </summary>
        internal void HandleDroppedDataSources(IDropInfo dropInfo, List<LaunchDataSource> launchContents)
        {
            if (DataSourcesDropped != null)
            {
                DataSourcesDropped(this, new DataSourceArgs { LaunchDataSources = launchContents, DropInfo = dropInfo });
            }
        }

        /// <summary>
        /// The same args object is passed on, so a subscriber that sets CancelDrop stops
        /// ListControlDragDrop.Drop before anything moves.
        /// </summary>
        public void OnBeforeDrop(IDropInfo dropInfo, BeforeDropArgs bda)
        {
            if (BeforeItemsRearranged != null)
            {
                BeforeItemsRearranged(this, bda);
            }
        }
    }

    public class DataSourceArgs : EventArgs
    {
        /// <summary>
        /// DropInfo can be set only within this assembly.
        /// </summary>
        public IDropInfo DropInfo { get; internal set; }
        public List<LaunchDataSource> LaunchDataSources { get; set; }
    }

    public class BeforeDropArgs : EventArgs
    {
        public bool CancelDrop { get; set; }

        public BeforeDropArgs()
        {
            CancelDrop = false;
        }
    }
}
