using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    #region Class: RuleResponseView

    //===========================================================================================================
    /// <summary>
    ///     View for the Responses tab on the Rules tab
    /// </summary>
    public partial class RuleResponseView
    {
        #region Constructor

        public RuleResponseView()
        {
            InitializeComponent();

            Loaded += RuleResponseView_Loaded;
            Unloaded += RuleResponseView_Unloaded;
        }
        #endregion Constructor

        /// <summary>
        /// We must save the view model as a private variable so that it can be reassigned properly if a tab
        /// drag and drop operation is performed
        /// </summary>
        private RuleResponseViewModel _savedDataContext = null;

        private void RuleResponseView_Loaded(object sender, RoutedEventArgs eventArgs)
        {
            //must save the view model as a private variable so that it can be reassigned properly if a tab drag and drop operation is performed
            if (DataContext == null)
            {
                // A view being moved by tab drag and drop can load with no DataContext. Restoring
                // the saved view model keeps the same instance bound.
                DataContext = _savedDataContext;
            }

            if (DataContext is RuleResponseViewModel viewModel)
            {
                // This re-registers the observers that the last Unloaded cleaned up. It does
                // nothing if they are already registered.
                viewModel.Initialize();
                _savedDataContext = viewModel;
            }
        }

        private void RuleResponseView_Unloaded(object sender, RoutedEventArgs e)
        {
            //must save the view model as a private variable so that it can be reassigned properly if a tab drag and drop operation is performed
            if (DataContext == null)
            {
                // Restoring the saved view model here means Cleanup still runs even when the
                // DataContext was already lost.
                DataContext = _savedDataContext;
            }

            //must save the view model as a private variable so that it can be reassigned properly if a tab drag and drop operation is performed
            if (DataContext is RuleResponseViewModel viewModel)
            {
                // Cleanup unhooks the view model from the rules list manager while the view is off
                // screen. The instance is kept so the next Loaded can reattach and reinitialize
                // it.
                viewModel.Cleanup();
                _savedDataContext = viewModel;
                // Clearing the DataContext detaches the bindings. The view model itself survives
                // only through _savedDataContext.
                DataContext = null;
            }
        }
    }


    #endregion Class: RuleResponseView
}
