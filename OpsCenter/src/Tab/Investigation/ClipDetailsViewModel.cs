using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Threading;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// The details of the selected clip of an investigation: the clip a clip's context menu was opened on, shown
    /// once the menu has closed.
    /// </summary>
    public class ClipDetailsViewModel : ViewModelBase
    {
        private readonly IDispatcher _dispatcher;
        private object _clip;
        private bool _isOpen;

        public ClipDetailsViewModel(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>The clip whose details are shown (the data context of the element the menu was opened on).</summary>
        public object Clip
        {
            get { return _clip; }
            private set { Set(ref _clip, value); }
        }

        /// <summary>Whether the details are shown.</summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set { Set(ref _isOpen, value); }
        }

        /// <summary>Closes the context menu and shows the details of the clip it was opened on.</summary>
        public void ExecuteShowClipDetailsCommand(ContextMenu contextMenu)
        {
            var clip = (contextMenu?.PlacementTarget as FrameworkElement)?.DataContext;
            if (contextMenu != null)
            {
                contextMenu.IsOpen = false;
            }
            _dispatcher.Dispatch(() =>
            {
                Clip = clip;
                IsOpen = clip != null;
            });
        }
    }
}
