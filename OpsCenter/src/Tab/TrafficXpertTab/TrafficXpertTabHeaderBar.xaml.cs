/*
 * Code-behind for the TrafficXpert tab header bar. It connects the grid layout list, the save-as
 * handler and the enclosing tab window to the tab's view model over the control's lifetime. Loaded
 * links the layout list to the tab and hands the view model and parent window to the save-as
 * handler. DataContextChanged hands them over again. Unloaded undoes this: it resets the handler,
 * drops messenger registrations and clears the layout list's parent tab.
 */
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tab.Toolbar;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.Common.Messages;

namespace Dranetia.Phoenix.UI.Tab.TrafficXpertTab
{
    /// <summary>
    /// Specialized View for TrafficXpert tab window whose DataContext is TabViewModel.
    /// </summary>
    public partial class TrafficXpertTabHeaderBar : UserControl
    {
        /// <summary>
        /// Found on Loaded; it stays null until then, so a DataContextChanged that fires before
        /// Loaded passes a null window to the save-as handler.
        /// </summary>
        private TabWindow _parentWindow;

        /// <summary>
        /// Constructor
        /// </summary>
        public TrafficXpertTabHeaderBar()
        {
            InitializeComponent();

            Loaded += TabHeaderBar_Loaded;
            Unloaded += TabHeaderBar_Unloaded;
            DataContextChanged += TabHeaderBar_DataContextChanged;

            // Made before any event can fire, because all three handlers above use it.
            _saveAsHandler = new TabSaveAsHandler();
        }

        /// <summary>
        /// ViewModel property to get the View's DataContext.
        /// </summary>
        public TabViewModel ViewModel { get { return DataContext as TabViewModel; } }

        /// <summary>
        /// Called when the control is loaded.
        /// </summary>
        void TabHeaderBar_Loaded(object sender, RoutedEventArgs e)
        {
            // The layout list has its own view model, which needs a link back to this tab. The
            // link is cleared again on Unloaded.
            var viewModel = gridLayoutListView.DataContext as TabGridLayoutsViewModel;
            if (viewModel != null)
                viewModel.ParentTab = DataContext as TabViewModel;
            try
            {
                // The visual-tree search only works once the control is in a tree, which is why
                // this runs in Loaded and not in the constructor.
                _parentWindow = this.FindVisualParent<TabWindow>();
                _saveAsHandler.SetViewModel(ViewModel, _parentWindow);
            }
            catch (Exception exception)
            {
                // A failure here is only logged at debug level, so loading the header bar never
                // fails because of the save-as setup.
                Log.DebugException(exception);
            }
        }

        /// <summary>
        /// Called when the view is unloaded.
        /// </summary>
        void TabHeaderBar_Unloaded(object sender, RoutedEventArgs e)
        {
            // Reset first, so the handler no longer holds the view model and window once the
            // control leaves the tree.
            _saveAsHandler.Reset();
            
            // Unsubscribe from messages
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);

            var viewModel = gridLayoutListView.DataContext as TabGridLayoutsViewModel;
            if (viewModel != null)
                viewModel.ParentTab = null;
        }

        /// <summary>
        /// Keeps the save-as handler in step with whichever TabViewModel is now the DataContext.
        /// ViewModel is null when the new context is another type.
        /// </summary>
        void TabHeaderBar_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _saveAsHandler.SetViewModel(ViewModel, _parentWindow);
        }
        
        void gridLayoutListView_ClosePopup(object sender, EventArgs e)
        {
            // Unchecking the toggle button is what closes the grid layout popup when the list asks
            // for it.
            cellGridsMenuButton.IsChecked = false;
        }

        private readonly TabSaveAsHandler _saveAsHandler;
    }
}
