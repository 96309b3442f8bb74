/*
 * Maps a cell view model type to the view that displays it. Known types get a new view on every
 * call, while null and unmapped types fall back to one shared empty view.
 */
using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell
{
    public class CellViewProvider
    {
        private readonly UIElement _defaultView;
        private bool _isDisposed;

        public CellViewProvider()
        {
            _defaultView = new EmptyCellView();
        }

        public UIElement DefaultView
        {
            get
            {
                return _defaultView;
            }
        }

        public UIElement GetCellView(Type viewModelType)
        {
            // IsSubclassOf is false for a type compared with itself, so CellViewModelBase itself
            // is rejected below along with unrelated types.
            if (viewModelType == null) return DefaultView;
            if (!viewModelType.IsSubclassOf(typeof (CellViewModelBase)))
                throw new ArgumentException("viewModelType must be a subclass of CellViewModelBase");
            UIElement cellView;
            // Overlay plugin cells reuse VideoCellView, and any other subclass gets the single
            // default instance built in the constructor rather than a new one.
            if (viewModelType == typeof(VideoCellViewModel))
                cellView = new VideoCellView();
            else if (viewModelType == typeof(PluginCellViewModel))
                cellView = new PluginCellView();
            else if (viewModelType == typeof(OverlayPluginCellViewModel))
                cellView = new VideoCellView();
            else
                cellView = DefaultView;
            return cellView;
        }
    }
}
