/*
 * Code-behind that forwards UI events to the MainViewModel found in DataContext. Clicks on the
 * rectangle or the image flip the filter flag, and the close button asks the view model to close
 * the plugin. A selection in EventsControl copies that control's current details item into the
 * view model and shows the details. Each handler does nothing while no MainViewModel is bound.
 */
using System;
using System.Windows.Controls;
using Dranetia.Phoenix.EventViewer.ViewModels;
using Dranetia.Phoenix.EventViewer.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.EventViewer.Resources;
using System.Windows;

namespace Dranetia.Phoenix.EventViewer.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    internal partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }

        private MainViewModel ViewModel
        {
            // Yields null when DataContext is unset or holds another type, which is why every
            // caller checks it first.
            get { return DataContext as MainViewModel; }
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleShowFilter();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleShowFilter();
        }

        private void ToggleShowFilter()
        {
            if (ViewModel != null)
            {
                ViewModel.ShowFilter = !ViewModel.ShowFilter;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel?.ClosePlugin();
        }

        private void EventsControl_SomethingSelected(object sender, EventArgs e)
        {
            EventsControl eventsControl = sender as EventsControl;
            if (eventsControl != null && ViewModel != null)
            {
                ViewModel.DetailsItem = eventsControl.CurrentDetailsItem;
                ViewModel.ShowDetails = true;
            }
        }

        private void ClockButtons_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the bubbling request handled keeps ancestors, such as a ScrollViewer, from
            // scrolling to bring the clock buttons into view.
            e.Handled = true;
        }
    }
}
