/*
 * Hosts the map control and connects it to MapViewModel: the constructor hands the map views to
 * the view model and adds a callout overlay bound to the hovered feature. On load it takes the
 * filter view model from the Prism region context and listens for keys on the parent MainView,
 * turning Insert and digit presses into call-up commands. OnMapLoaded initializes the view model
 * and subscribes to FocusMapEvent until the dispatcher shuts down.
 */
using Prism.Events;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VxMap.UI.ViewModels;

using VxMap.UI.Events;
using VxMap.UI.Controls;
using System.Collections.Generic;
using Common.Extensions;
using Dranetia.Phoenix.Common.Extensions;
using Common.Threading;
using Prism.Regions;

namespace VxMap.UI.Views
{
    /// <summary>
    /// Handles the user interactions for map view
    /// </summary>
    public partial class MapView : UserControl
    {
        private readonly RunOnce _loadAction;
        private readonly IEventAggregator _aggregator;
        /// <summary>
        /// Keys that open the call-up dialog, each mapped to the parameter passed to
        /// ShowCallUpCommand: Insert gives an empty string and a digit key gives its digit, so D7
        /// and NumPad7 both give "7".
        /// </summary>
        private readonly Dictionary<Key, string> Validkeys = new Dictionary<Key, string>()
        {
            // ========== keys for callup ================
            { Key.Insert, "" },
            { Key.D0,  "0" },
            { Key.D1,  "1" },
            { Key.D2,  "2"},
            { Key.D3,  "3" },
            { Key.D4,  "4" },
            { Key.D5,  "5" },
            { Key.D6,  "6" },
            { Key.D7,  "7" },
            { Key.D8,  "8" },
            { Key.D9,  "9" },
            { Key.NumPad0,  "0" },
            { Key.NumPad1,  "1" },
            { Key.NumPad2,  "2" },
            { Key.NumPad3,  "3" },
            { Key.NumPad4,  "4" },
            { Key.NumPad5,  "5" },
            { Key.NumPad6,  "6" },
            { Key.NumPad7,  "7" },
            { Key.NumPad8,  "8" },
            { Key.NumPad9,  "9" },
        };
        public MapView(MapViewModel mapViewModel, IEventAggregator aggregator)
        {
            DataContext = mapViewModel;

            _aggregator = aggregator;

            InitializeComponent();

            // These named controls exist only after InitializeComponent, so they are handed to the
            // view model here.
            mapViewModel.MapView = MyMapView;
            mapViewModel.RasterMapView = RasterMapView;

            // The hovered feature's callout preview (CalloutController.UI), anchored at the feature, among the map's
            // overlays, where VxMapView looks for it (the overlays are read-only in markup).
            var callout = new CalloutContentControl { MapView = MyMapView };
            // Both bindings set mapViewModel as Source, so they resolve against the injected view
            // model whatever the overlay's own DataContext is.
            callout.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("CalloutController.UI") { Source = mapViewModel });
            callout.SetBinding(Esri.ArcGISRuntime.UI.Controls.GeoView.ViewOverlayAnchorProperty,
                new System.Windows.Data.Binding("CalloutController.SelectedFeature.Geometry") { Source = mapViewModel });
            MyMapView.Overlays.Items.Add(callout);

            _loadAction = new RunOnce(OnMapLoaded);
            Loaded += MapView_Loaded;
        }

        private void MapView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the view re-enters the visual tree; a filter view model
            // that is already set skips the setup.
            if (ViewModel.FilterViewModel != null)
            {
                return;
            }
            var filterViewmodel = Prism.Regions.RegionContext.GetObservableContext(this).Value as FilterViewModel;

            ViewModel.FilterViewModel = filterViewmodel;
            var mainView = this.FindParent<MainView>();
            // Removing before adding keeps a single KeyDown handler on MainView even if this setup
            // runs again.
            mainView.KeyDown -= MapView_KeyDown;
            mainView.KeyDown += MapView_KeyDown;
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // Detaches this handler and the FocusMapEvent subscription made in OnMapLoaded.
            Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;

            _aggregator.GetEvent<FocusMapEvent>().Unsubscribe(FocusMap);
        }

        private void FocusMap()
        {
            // Focus is requested only when the control can take it and does not have it yet.
            if (IsEnabled && Focusable && !IsFocused)
            {
                Focus();
            }
        }

        protected virtual void OnMapLoaded()
        {
            ViewModel.Initialize();

            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;

            _aggregator.GetEvent<FocusMapEvent>().Subscribe(FocusMap);
        }

        private MapViewModel ViewModel
        {
            get { return DataContext as MapViewModel; }
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs OnMapLoaded through the RunOnce wrapper built in the constructor.
            _loadAction.Run();
        }

        private void MapView_KeyDown(object sender, KeyEventArgs e)
        {
            if (Validkeys.Keys.Contains(e.Key))
            {
                if (callUpDialog.Visibility != Visibility.Visible)
                {
                    var mvm = DataContext as MapViewModel;
                    var mainView = sender as MainView;
                    // Keys pressed anywhere in MainView reach here; nothing happens while the
                    // call-up dialog is showing or the filter text box has focus, so digits typed
                    // there are not taken as call-up input.
                    if (mvm != null && !mainView.FilterTextBox.IsFocused)
                    {
                        mvm.ShowCallUpCommand.Execute(Validkeys[e.Key]);
                    }
                }
            }
        }
    }
}
