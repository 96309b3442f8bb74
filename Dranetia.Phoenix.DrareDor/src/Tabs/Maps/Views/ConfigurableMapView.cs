/*
 * A WPF map control that shows a marker table, lets the user select markers and drag them to new
 * spots, and switches its background grid between a dark and a light colour. Selection lives in
 * each marker's IsSelectedField attribute: with EnableMarkerEdits on, a mouse press identifies the
 * marker under the pointer, clears the flag on every other marker, sets it on that one and opens a
 * tooltip callout (left button) or an edit callout (right button). The press also stores its
 * position in _mouseDownPosition, which mouse up resets to the sentinel; throttled mouse moves
 * move the selected marker only while a press is recorded and the pointer has passed the system
 * drag distance. Assigning MarkerTable queues a zoom to the markers' combined extent, and changes
 * to its deleted features close the open callout. Dispose ends the mouse-move subscription.
 */
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using System.Reactive;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
	public class ConfigurableMapView : MapView, IDisposable
	{
		/// <summary>
		/// Stands for "no press in progress": MapView_MouseDown replaces it with the press position
		/// and MapView_MouseUp puts it back, and both mouse-move paths compare against it.
		/// </summary>
		private static readonly Point SENTINAL_VALUE = new Point(double.MaxValue, double.MaxValue);

		private Point _mouseDownPosition = SENTINAL_VALUE;

		/// <summary>
		/// Kept so Dispose can stop the throttled mouse-move pipeline built in the constructor.
		/// </summary>
		private readonly IDisposable _mouseMoveSubscription;

		/// <summary>
		/// Defaults for LightModeColor and DarkModeColor.
		/// </summary>
		private static readonly System.Windows.Media.Color _lightModeColorDefault = System.Windows.Media.Color.FromRgb(221, 221, 221);
		private static readonly System.Windows.Media.Color _darkModeColorDefault = System.Windows.Media.Color.FromRgb(4, 4, 4);

		private static void OnShowColorModeButtonsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mapView = (ConfigurableMapView)d;
			ToggleColorModesAreaVisibility(mapView);
		}

		// The map's background grid takes a System.Drawing colour; the dark and light mode colours are WPF ones.
		private static System.Drawing.Color ToDrawingColor(System.Windows.Media.Color color) => System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);

		private static void OnIsDarkModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mapView = (ConfigurableMapView)d;
			// Only changes to IsDarkMode repaint the grid; the two colour properties have no
			// change callback and are read here and in OnApplyTemplate.
			mapView.BackgroundGrid.Color = ToDrawingColor(mapView.IsDarkMode ? mapView.DarkModeColor : mapView.LightModeColor);
		}

		public static readonly DependencyProperty MarkerTableProperty = DependencyProperty.Register(
			"MarkerTable",
			typeof(ResourceFeatureCollectionTable),
			typeof(ConfigurableMapView),
			new PropertyMetadata(null, OnMarkerTableChanged));

		private static void OnMarkerTableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mapView = (ConfigurableMapView)d;

			// Detaching the old table keeps its deletions from closing callouts on this view.
			if (e.OldValue is ResourceFeatureCollectionTable oldMarkerCollectionTable)
			{
				oldMarkerCollectionTable.DeletedFeatures.CollectionChanged -= mapView.DeletedMarkersChanged;
			}

			if (e.NewValue is ResourceFeatureCollectionTable markerTable)
			{
				// Removing before adding leaves exactly one subscription even if this handler was
				// already attached to the table.
				markerTable.DeletedFeatures.CollectionChanged -= mapView.DeletedMarkersChanged;
				markerTable.DeletedFeatures.CollectionChanged += mapView.DeletedMarkersChanged;

				// Queued on the dispatcher at Input priority rather than awaited, so the zoom runs
				// after this change handler returns; the returned task is not observed, which is
				// why SetMapViewpoint logs its own exceptions.
				mapView.Dispatcher.InvokeAsync(() => SetMapViewpoint(markerTable, mapView), DispatcherPriority.Input);
			}
		}

		/// <summary>
		/// Off by default; while off, a mouse press only closes the callout, and no selection or
		/// dragging happens.
		/// </summary>
		public static readonly DependencyProperty EnableMarkerEditsProperty = DependencyProperty.Register(
			"EnableMarkerEdits",
			typeof(bool),
			typeof(ConfigurableMapView),
			new PropertyMetadata(false));

		/// <summary>
		/// Executed by MapView_Drop with a MapDropInfo&lt;MapPoint&gt; holding the dropped data and
		/// the map location under the drop.
		/// </summary>
		public static readonly DependencyProperty DropCommandProperty = DependencyProperty.Register(
			"DropCommand",
			typeof(ICommand),
			typeof(ConfigurableMapView),
			new PropertyMetadata(null));

		public static readonly DependencyProperty IsDarkModeProperty = DependencyProperty.Register(
			"IsDarkMode",
			typeof(bool),
			typeof(ConfigurableMapView),
			new PropertyMetadata(false, OnIsDarkModeChanged));

		public static readonly DependencyProperty DarkModeColorProperty = DependencyProperty.Register(
			"DarkModeColor",
			typeof(System.Windows.Media.Color),
			typeof(ConfigurableMapView),
			new PropertyMetadata(_darkModeColorDefault));

		public static readonly DependencyProperty LightModeColorProperty = DependencyProperty.Register(
			"LightModeColor",
			typeof(System.Windows.Media.Color),
			typeof(ConfigurableMapView),
			new PropertyMetadata(_lightModeColorDefault));

		public static readonly DependencyProperty ShowColorModeButtonsProperty = DependencyProperty.Register(
			"ShowColorModeButtons",
			typeof(bool),
			typeof(ConfigurableMapView),
			new PropertyMetadata(true, OnShowColorModeButtonsChanged));

		/// <summary>
		/// When false, SetMapViewpoint returns without changing the viewpoint.
		/// </summary>
		public static readonly DependencyProperty EnableInitialZoomToMarkerExtentsProperty = DependencyProperty.Register(
			"EnableInitialZoomToMarkerExtents",
			typeof(bool),
			typeof(ConfigurableMapView),
			new PropertyMetadata(true));

		public ConfigurableMapView()
		{
			this.InteractionOptions = new MapViewInteractionOptions
			{
				IsPanEnabled = true,
				IsZoomEnabled = true,
				IsFlickEnabled = true,
				IsEnabled = true,
				IsMagnifierEnabled = true,
			};
			this.IsAttributionTextVisible = false;

			//Ensure that the Map property still handles updates
			//This is necessary since Esri do checks against assignment through the property only
			var dummyBinding = new Binding()
			{
				Source = new object(), // Provide a dummy object as we will not be statically rebinding
				Path = new PropertyPath("DummyPath"), // Provide a dummy path as well
				Mode = BindingMode.TwoWay,
				FallbackValue = null,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			};

			// Shared by both lambdas below; holds the Map binding found on the first Loaded event.
			BindingExpression actualBinding = null;

			this.Unloaded += (o, e) =>
			{
				// The dummy source has no DummyPath, so the binding falls back to null: while
				// unloaded the view holds no map from its real source.
				this.SetBinding(MapProperty, dummyBinding);
			};

			this.Loaded += (o, e) =>
			{
				// The first load records the binding set from markup; each later load restores it
				// from that record's ParentBinding. If no binding existed on the first load, the
				// field stays null and the next load looks again.
				if (actualBinding != null)
				{
					this.SetBinding(MapProperty, actualBinding.ParentBinding);
				}
				else
				{
					actualBinding = this.GetBindingExpression(MapProperty);
				}
			};

			MouseDown += MapView_MouseDown;
			MouseUp += MapView_MouseUp;
			KeyDown += MapView_KeyDown;
			Drop += MapView_Drop;
			// Do runs synchronously inside the routed event, so Handled can still be set on it;
			// after Throttle only the last move of each burst, followed by 5 ms without a move,
			// reaches MapViewMouseMove, which ObserveOnDispatcher runs on the UI thread.
			_mouseMoveSubscription = Observable.FromEventPattern<MouseEventArgs>(this, "MouseMove")
				.Do(p =>
				{
					if (EnableMarkerEdits && _mouseDownPosition != SENTINAL_VALUE &&
					    p.EventArgs.LeftButton == MouseButtonState.Pressed &&
					    MarkerTable != null && MarkerTable.Any(m => m.IsSelected()))
					{
						p.EventArgs.Handled = true;
					}
				})
				.Throttle(TimeSpan.FromMilliseconds(5))
				.ObserveOnDispatcher()
				.Subscribe(MapViewMouseMove);
		}

		/// <summary>
		/// The template must supply RadioButtons named DarkModeButton and LightModeButton; the
		/// as-casts are used without null checks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			ToggleColorModesAreaVisibility(this);

			var darkModeButton = GetTemplateChild("DarkModeButton") as RadioButton;
			darkModeButton.Click += (o, e) =>
			{
				darkModeButton.IsChecked = true;
				IsDarkMode = true;
			};

			var lightModeButton = GetTemplateChild("LightModeButton") as RadioButton;
			lightModeButton.Click += (o, e) =>
			{
				lightModeButton.IsChecked = true;
				IsDarkMode = false;
			};

			// Brings the grid and the checked button in line with the IsDarkMode value present
			// when the template applies, since OnIsDarkModeChanged only runs on later changes.
			if (IsDarkMode)
			{
				BackgroundGrid.Color = ToDrawingColor(DarkModeColor);
				darkModeButton.IsChecked = true;
			}
			else
			{ 
				BackgroundGrid.Color = ToDrawingColor(LightModeColor);
				lightModeButton.IsChecked = true;
			}
		}

		public ResourceFeatureCollectionTable MarkerTable
		{
			get { return (ResourceFeatureCollectionTable)GetValue(MarkerTableProperty); }
			set { SetValue(MarkerTableProperty, value); }
		}

		public bool EnableMarkerEdits
		{
			get { return (bool)GetValue(EnableMarkerEditsProperty); }
			set { SetValue(EnableMarkerEditsProperty, value); }
		}

		public ICommand DropCommand
		{
			get { return (ICommand)GetValue(DropCommandProperty); }
			set { SetValue(DropCommandProperty, value); }
		}

		public bool IsDarkMode
		{
			get { return (bool)GetValue(IsDarkModeProperty); }
			set { SetValue(IsDarkModeProperty, value); }
		}

		public System.Windows.Media.Color DarkModeColor
		{
			get { return (System.Windows.Media.Color)GetValue(DarkModeColorProperty); }
			set { SetValue(DarkModeColorProperty, value); }
		}

		public System.Windows.Media.Color LightModeColor
		{
			get { return (System.Windows.Media.Color)GetValue(LightModeColorProperty); }
			set { SetValue(LightModeColorProperty, value); }
		}

		public bool ShowColorModeButtons
		{
			get { return (bool)GetValue(ShowColorModeButtonsProperty); }
			set { SetValue(ShowColorModeButtonsProperty, value); }
		}

		public bool EnableInitialZoomToMarkerExtents
		{
			get { return (bool)GetValue(EnableInitialZoomToMarkerExtentsProperty); }
			set { SetValue(EnableInitialZoomToMarkerExtentsProperty, value); }
		}

		/// <summary>
		/// Called both from the property callback and from OnApplyTemplate; before the template is
		/// applied GetTemplateChild yields null, the dereference throws, the empty catch swallows
		/// it, and OnApplyTemplate sets the visibility later.
		/// </summary>
		private static void ToggleColorModesAreaVisibility(ConfigurableMapView mapView)
		{
			try
			{
				var colorModeArea = mapView.GetTemplateChild("ColorModeArea") as FrameworkElement;
				colorModeArea.Visibility = mapView.ShowColorModeButtons ? Visibility.Visible : Visibility.Collapsed;
			}
			catch { }
		}

		/// <summary>
		/// Merges the extents of all marker geometries into one envelope and zooms to it; a table
		/// with no markers leaves the viewpoint as it was.
		/// </summary>
		private static async Task SetMapViewpoint(ResourceFeatureCollectionTable table, ConfigurableMapView mapView)
		{
			if (!mapView.EnableInitialZoomToMarkerExtents)
			{
				return; //done here
			}

			try
			{
				var markerGeometries = table.Select(p => p.Geometry);

				if (!markerGeometries.Any())
				{
					return; //can't do anything without markers
				}

				var envelope = GeometryEngine.CombineExtents(markerGeometries);

				//add some padding so that markers aren't exactly on the edges, from experimentation, 100 is a good number to give us some padding
				await mapView.SetViewpointGeometryAsync(envelope, 100);
			}
			catch (Exception e)
			{
				Common.Logging.Log.WarnException("Exception setting initial viewpoint.", e);
			}
		}

		/// <summary>
		/// Escape closes the callout and clears every selection flag; the returned task is not
		/// awaited.
		/// </summary>
		private void MapView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				DismissCallout();
				UnselectAllFeatures();
			}
		}

		/// <summary>
		/// Example: with marker B selected, a left press on marker A sets B's IsSelectedField to 0,
		/// sets A's to 1 and opens the tooltip callout at A's point.
		/// </summary>
		private async void MapView_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (!EnableMarkerEdits)
			{
				DismissCallout();
				return;
			}

			var position = e.GetPosition(this);
			// Recorded before the first await, so mouse moves arriving during the identify already
			// count as part of a press.
			_mouseDownPosition = position;
			var feature = await GetFeatureAtPosition(position);

			if (feature == null)
			{
				DismissCallout();

				await UnselectAllFeatures();

				return;
			}
			else
			{
				await UnselectAllFeaturesExcept(feature);

				await UpdateSelectedFeature(feature);

				// Point markers anchor the callout at their own location; other geometry types use
				// the map location under the pointer.
				var markerPosition = typeof(MapPoint) == feature.Geometry.GetType()
					? (MapPoint) feature.Geometry
					: ScreenToLocation(position);

				// Any press without the right button gets the read-only tooltip; a press with the
				// right button opens the edit callout, which also receives MarkerTable.
				if (e.RightButton != MouseButtonState.Pressed)
				{
					ShowCalloutAt(markerPosition, new FeatureTooltipCalloutView { DataContext = new FeatureTooltipCalloutViewModel(feature) }, default(Point));
					Mouse.Capture(null);
				}
				else
				{
					ShowCalloutAt(markerPosition, new EditFeatureCalloutView { DataContext = new EditFeatureCalloutViewModel(feature, MarkerTable) }, default(Point));
				}
			}
		}

		private void MapView_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Ends any drag: MapViewMouseMove ignores moves until the next press records a
			// position.
			_mouseDownPosition = SENTINAL_VALUE;
		}

		private void MapViewMouseMove(EventPattern<MouseEventArgs> eventPattern)
		{
			if (!EnableMarkerEdits ||
			     _mouseDownPosition == SENTINAL_VALUE)
			{
				return;
			}

			var e = eventPattern.EventArgs;

			var originalMousePosition = _mouseDownPosition;
			var newMousePosition = e.GetPosition(this);

			// Measured from the press point, not the previous move. If the system minimum were 4,
			// a move of 3 in X and 3 in Y would be ignored, while 4 in X alone would count.
			var mouseMoved =
				Math.Abs(newMousePosition.X - originalMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
				Math.Abs(newMousePosition.Y - originalMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;


			if (!mouseMoved)
			{
				return;
			}

			if (e.LeftButton == MouseButtonState.Pressed ||
			     e.RightButton == MouseButtonState.Pressed)
			{
				DismissCallout();
			}

			if (e.LeftButton == MouseButtonState.Pressed)
			{
				e.Handled = true;
				Trace.WriteLine("Finding selected feature.");

				// Drags whichever marker carries the selection flag, normally the one
				// MapView_MouseDown just selected.
				var feature = MarkerTable.FirstOrDefault(m => m.IsSelected());

				if (feature == null)
				{
					return;
				}

				Trace.WriteLine("Updating feature");
				feature.Geometry = ScreenToLocation(newMousePosition);

				// Flags the marker as changed alongside its new location.
				feature.SetAttributeValue(MarkerFields.IsDirtyField, 1);
				// Blocks the dispatcher thread until the table write finishes.
				MarkerTable.UpdateFeatureAsync(feature).Wait();
				Trace.WriteLine("Updated feature");
			}
		}

		private Task UnselectAllFeatures()
		{
			return UnselectAllFeaturesExcept(Enumerable.Empty<Feature>());
		}

		private Task UnselectAllFeaturesExcept(Feature feature)
		{
			return UnselectAllFeaturesExcept(new[] { feature });
		}

		/// <summary>
		/// Markers outside the given set that carry the selection flag get 0 and are written back
		/// in a single batch; with none selected, an empty list is still passed to
		/// UpdateFeaturesAsync.
		/// </summary>
		private async Task UnselectAllFeaturesExcept(IEnumerable<Feature> features)
		{
			if (MarkerTable == null)
			{
				return;
			}

			var previouslySelectedFeatures = MarkerTable.Except(features).Where(m => m.IsSelected());

			var changedFeatures = new List<Feature>();
			foreach (var selectedMarker in previouslySelectedFeatures)
			{
				selectedMarker.SetAttributeValue(MarkerFields.IsSelectedField, 0);
				changedFeatures.Add(selectedMarker);
			}

			await MarkerTable.UpdateFeaturesAsync(changedFeatures);
		}

		/// <summary>
		/// Unlike UnselectAllFeaturesExcept, this does not check MarkerTable for null.
		/// </summary>
		private Task UpdateSelectedFeature(Feature feature)
		{
			feature.SetAttributeValue(MarkerFields.IsSelectedField, 1);
			return MarkerTable.UpdateFeatureAsync(feature);
		}

		/// <summary>
		/// Identifies at the screen point with a tolerance of 16, without popups only, and with at
		/// most 10000 results per layer, keeping only feature collection layer results. The first
		/// Feature among each result's own elements is selected on its layer; each sublayer result
		/// then overwrites the pick with its first element, so the last sublayer wins. Returns null
		/// before the view is loaded or when nothing is hit.
		/// </summary>
		private async Task<Feature> GetFeatureAtPosition(Point position)
		{
			if (!IsLoaded)
			{
				return null;
			}

			Feature selectedFeature = null;

			//From https://developers.arcgis.com/net/latest/wpf/guide/identify-or-locate-features-in-the-graphics-overlays.htm
			//"The tolerance parameter allows you to expand the input geometry's area. This makes it easier to select features."
			var identifyLayersResult = await IdentifyLayersAsync(position, 16, false, 10000);

			IEnumerable<IdentifyLayerResult> featureCollectionResults =
				identifyLayersResult.Where(res => res.LayerContent is FeatureCollectionLayer);

			foreach (var featureCollection in featureCollectionResults)
			{
				if (featureCollection.GeoElements.OfType<Feature>().Any())
				{
					var avalonFeature = featureCollection.GeoElements.OfType<Feature>().First();
					avalonFeature.FeatureTable.FeatureLayer.SelectFeature(avalonFeature);
					selectedFeature = avalonFeature;
				}

				foreach (var subLayer in featureCollection.SublayerResults)
				{
					selectedFeature = subLayer.GeoElements[0] as Feature;
				}
			}

			return selectedFeature;
		}

		/// <summary>
		/// Converts the drop point to a map location and passes it with the dragged data to
		/// DropCommand; with no command bound, the drop does nothing.
		/// </summary>
		private void MapView_Drop(object sender, DragEventArgs e)
		{
			var point = e.GetPosition(this);
			var location = ScreenToLocation(point);
			var featureDropInfo = new MapDropInfo<MapPoint>(e.Data, location);

			DropCommand?.Execute(featureDropInfo);
		}

		public void Dispose()
		{
			_mouseMoveSubscription?.Dispose();
		}

		/// <summary>
		/// Any change to the deleted-features collection closes the open callout.
		/// </summary>
		private void DeletedMarkersChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			DismissCallout();
		}
	}
}
