/*
 * Code-behind for a shared-display tab container. On load it binds the hosting TabWindow's Top and
 * Left back into the view model. When the view model collapses space between cells, it also binds
 * the window's maximized margin. It listens on the default messenger for selected-tab changes and
 * forwards each one to the window, on the view's dispatcher. The listener is registered in the
 * constructor, and every registration made for this view is removed on Unloaded.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    using System.Windows;
    using Dranetia.Phoenix.Common.Components;
    using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
    using Dranetia.Phoenix.UI.Tab.Messages;
    using GalaSoft.MvvmLight.Messaging;
    using System.Windows.Data;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class SharedDisplayTabContainerView : TabContainerViewBase
    {

        public SharedDisplayTabContainerView()
        {
            InitializeComponent();
            Loaded += SharedDisplayTabContainerView_Loaded;
            Unloaded += SharedDisplayTabContainerView_Unloaded;
            // Registered with this instance as the recipient, so Unregister(this) in the Unloaded
            // handler removes it again.
            Messenger.Default.Register<SelectedTabChangedMessage>(this, SelectedTabChangedMessageReceived);
        }
        private void SharedDisplayTabContainerView_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }
        private void SharedDisplayTabContainerView_Loaded(object sender, RoutedEventArgs e)
        {
            var window = PresentationSource.FromDependencyObject(this).RootVisual as TabWindow;
            // For offline auto-sizing to work, we need to bind back
            window.SetBinding(TabWindow.TopProperty, new Binding { Source = DataContext, Path = new PropertyPath("Top"), Mode = BindingMode.OneWayToSource });
            // OneWayToSource pushes the window's position into the view model's Top and Left, but
            // changes in the view model never move the window.
            window.SetBinding(TabWindow.LeftProperty, new Binding { Source = DataContext, Path = new PropertyPath("Left"), Mode = BindingMode.OneWayToSource });
            SetMaximizedMarginIfNecessary(window);
        }

        private void SetMaximizedMarginIfNecessary(TabWindow tabWindow)
        {
            SharedDisplayTabContainerViewModel viewModel = DataContext as SharedDisplayTabContainerViewModel;
            // This only applies when the DataContext is this view model type and
            // CollapseSpaceBetweenCells is true; the OneTime binding copies
            // MaximizedAndCollapsedWindowMargin once and ignores later changes.
            if (viewModel?.CollapseSpaceBetweenCells == true)
            {
                var maximizedWindowMarginBinding = new Binding()
                {
                    Source = viewModel,
                    Path = new PropertyPath("MaximizedAndCollapsedWindowMargin"),
                    Mode = BindingMode.OneTime
                };
                tabWindow.SetBinding(ThemedWindow.MaximizedWindowMarginProperty, maximizedWindowMarginBinding);
            }
        }

        private void SelectedTabChangedMessageReceived(SelectedTabChangedMessage msg)
        {
            var tab = msg.TabViewModel;
            // Messages without a tab view model are ignored.
            if (tab != null)
            {
                DispatcherWrapper.Invoke(() => // Always invoke in case the message argument thread is different.
                {
                    // Null if the view is no longer in a presentation source; then nothing is
                    // updated.
                    var window = PresentationSource.FromDependencyObject(this)?.RootVisual as TabWindow;
                    // Avoid sending update twice
                    if (window != null && window.SyncPlaybackBarViewModel.CurrentTabViewModel != msg.TabViewModel)
                    {
                        window.UpdateWhenSelectedTabChanges(tab);
                    }
                }, Dispatcher, DispatcherPriority.Normal, true);
            }
        }

    }
}
