/*
 * Connects the investigation tab's header bar to a save-as handler. The handler gets the view
 * model from the DataContext and the enclosing TabWindow found on load. It is pointed at the new
 * view model whenever the DataContext changes and is reset when the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    public partial class InvestigationTabHeaderBar : UserControl
    {
        readonly TabSaveAsHandler _saveAsHandler;
        TabWindow _parentWindow;

        public InvestigationTabHeaderBar()
        {
            InitializeComponent();

            _saveAsHandler = new TabSaveAsHandler();

            Loaded += InvestigationTabHeaderBar_Loaded;
            Unloaded += InvestigationTabHeaderBar_Unloaded;
            DataContextChanged += InvestigationTabHeaderBar_DataContextChanged;
        }

        public InvestigationTabViewModel ViewModel
        {
            get
            {
                // Null when the DataContext is not an investigation tab view model, and that null
                // is passed on to the handler.
                return this.DataContext as InvestigationTabViewModel;
            }
        }

        void InvestigationTabHeaderBar_Loaded(object sender, RoutedEventArgs e)
        {
            _parentWindow = this.FindVisualParent<TabWindow>();

            _saveAsHandler.SetViewModel(ViewModel, _parentWindow);
        }

        void InvestigationTabHeaderBar_Unloaded(object sender, RoutedEventArgs e)
        {
            _saveAsHandler.Reset();
        }

        void InvestigationTabHeaderBar_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the DataContext changes before Loaded has run, the parent window is still null
            // here.
            _saveAsHandler.SetViewModel(ViewModel, _parentWindow);
        }
    }
}
