/*
 * Lazily builds the hover view for one bookmark entry. The first time the hover content becomes
 * visible, the panel wraps the BookmarkModel in its DataContext in a BookmarkHoverView; the view
 * model comes from a factory resolved once from the Unity container. Later visibility changes
 * reuse that view. Mouse-enter handling is passed to the base panel only while no mouse capture
 * lies within this panel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Core.Components.Panels;

namespace Dranetia.Phoenix.UI.Prime.BookmarkList
{
    public class BookmarkHoverContentPanel : HoverContentPanel
    {
        #region Statics

        static BookmarkHoverContentPanel()
        {
            // The factory is resolved once in the static constructor, so the container must
            // already be reachable through the service locator before the first panel is created;
            // otherwise type initialization fails.
            _factory = ServiceLocator.Current.GetInstance<IUnityContainer>().Resolve<IHoverContentPanelViewModelFactory>();
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BookmarkHoverContentPanel),
                    new FrameworkPropertyMetadata(typeof(BookmarkHoverContentPanel)));
        }

        private static readonly IHoverContentPanelViewModelFactory _factory;

        #endregion Statics

        #region Methods

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The view is built on demand from this event rather than at initialization, so a
            // panel that is never hovered creates no view.
            HoverContentIsVisibleChanged += BookmarkHoverContentPanel_HoverContentIsVisibleChanged;
        }

        private void BookmarkHoverContentPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Log.Debug((DataContext as BookmarkModel)?.ToString());
        }

        private void BookmarkHoverContentPanel_HoverContentIsVisibleChanged(object sender, EventArgs e)
        {
            // Builds the view only on the first show, because later shows find it already in
            // HoverContent; hiding does nothing here.
            if (IsHoverContentVisible && BookmarkHoverView == null)
            {
                var bookmark = DataContext as BookmarkModel;
                Log.Debug(bookmark?.ToString());
                if (bookmark != null)
                {
                    BookmarkHoverView = new BookmarkHoverView()
                    {
                        DataContext = _factory.NewBookmarkHoverViewModel(bookmark)
                    };
                }
                else
                {
                    // A DataContext that is null or not a BookmarkModel at first show is raised as
                    // an error rather than leaving the hover empty.
                    throw new ArgumentNullException();
                }
            }
        }

        private BookmarkHoverView BookmarkHoverView
        {
            // Reads as null whenever HoverContent holds anything other than a BookmarkHoverView,
            // which makes the first-show check build a new one.
            get => HoverContent as BookmarkHoverView;
            set => HoverContent = value;
        }

        protected override void HoverContentPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // When the mouse is captured by this panel or an element inside it, the enter event is
            // swallowed and the base handler does not run.
            bool mouseCaptureWithin = (e.Source as BookmarkHoverContentPanel).IsMouseCaptureWithin;
            if (!mouseCaptureWithin)
            {
                base.HoverContentPanel_MouseEnter(sender, e);
            }
        }

        #endregion Methods
    }
}
