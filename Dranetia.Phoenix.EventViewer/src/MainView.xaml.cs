using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.EventViewer
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The rectangles and images in the header all share the same filter toggle.
        /// </summary>
        void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleShowFilter();
        }

        void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleShowFilter();
        }

        void ToggleShowFilter()
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                vm.ShowFilter = !vm.ShowFilter;
            }
        }

        //This is called when the close button on the view is clicked
        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                vm.ClosePlugin();
            }
        }

        /// <summary>
        /// The selected item must be copied before ShowDetails is set, so the details panel opens
        /// with its content already filled.
        /// </summary>
        void EventsControl_SomethingSelected(object sender, EventArgs e)
        {
            EventsControl senderControl = sender as EventsControl;

            if (senderControl != null)
            {
                MainViewModel vm = DataContext as MainViewModel;
                if (vm != null)
                {
                    vm.DetailsItem = senderControl.CurrentDetailsItem;
                    vm.ShowDetails = true;
                }
            }
        }

        /// <summary>
        /// Marked handled so focusing a child does not scroll the header panel.
        /// </summary>
        void StackPanel_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //clear filter and go back to "recent" events mode
            MainViewModel vm = DataContext as MainViewModel;
            if (vm != null)
            {
                // Set before the filters are cleared, so the clear and the reload start from the
                // newest events.
                vm.GetFromStart = true; //reset GetFromStart
                // Another system has its own users and categories: the reload fetches them again.
                vm.Users.Clear();
                vm.ClearAllFiltersCommand.Execute(null);

                //refresh to start list of events from latest
                if (null != vm.SelectedSystem)
                {
                    vm.HostManager.StartBackgroundLoading();
                }         
            }
        }      
    }
}
