using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalaSoft.MvvmLight.CommandWpf;
using System.ComponentModel;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Geometry;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz;
using Dranetia.Phoenix.ExportPlayer.ViewModels;

namespace Dranetia.Phoenix.ExportPlayer.Views
{
    /// <summary>
    /// The View class to play back exported videos in the VxD format.
    /// </summary>
    public partial class ExportVideoCellView : UserControl
    {
        #region Public Members

        /// <summary>
        /// The border to be maximized.
        /// </summary>
        public static DependencyProperty MaximizeCellBorderProperty =
            DependencyProperty.Register(nameof(MaximizeCellBorder), typeof(Border), typeof(ExportVideoCellView));

        /// <summary>
        /// Border whose content is hidden while a cell is maximized; it is collapsed on maximize
        /// and shown again on restore.
        /// </summary>
        public static DependencyProperty UnmaximizedCellsContainerProperty =
            DependencyProperty.Register(nameof(UnmaximizedCellsContainer), typeof(Border), typeof(ExportVideoCellView));

        /// <summary>
        /// The IsMaximized property.
        /// </summary>
        public static DependencyProperty IsMaximizedProperty =
            DependencyProperty.Register(nameof(IsMaximized), typeof(bool), typeof(ExportVideoCellView), new FrameworkPropertyMetadata(IsMaximizedChanged));

        /// <summary>
        /// Dependency Property for turning off cell messages
        /// </summary>
        public static readonly
            DependencyProperty DisableCellMessagesProperty =
                DependencyProperty.Register("DisableCellMessages", typeof(bool), typeof(ExportVideoCellView), new PropertyMetadata(false));

        /// <summary>
        /// Dependency Property for CellSelectedCommand
        /// </summary>
        public static readonly
            DependencyProperty CellSelectedCommandProperty =
                DependencyProperty.Register("CellSelectedCommand", typeof(ICommand), typeof(ExportVideoCellView), new PropertyMetadata(null));

        /// <summary>
        /// The border to be maximized.
        /// </summary>
        public Border MaximizeCellBorder
        {
            get { return (Border)GetValue(MaximizeCellBorderProperty); }
            set { SetValue(MaximizeCellBorderProperty, value); }
        }

        /// <summary>
        /// Must be set before IsMaximized turns true, or the maximize handler will throw on a null
        /// reference.
        /// </summary>
        public Border UnmaximizedCellsContainer
        {
            get { return (Border)GetValue(UnmaximizedCellsContainerProperty); }
            set { SetValue(UnmaximizedCellsContainerProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is maximized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is maximized; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaximized
        {
            get { return (bool)GetValue(IsMaximizedProperty); }
            set { SetValue(IsMaximizedProperty, value); }
        }

        /// <summary>
        /// Dependency Property for turning off cell messages
        /// </summary>

        public bool DisableCellMessages
        {
            get { return (bool)GetValue(DisableCellMessagesProperty); }
            set { SetValue(DisableCellMessagesProperty, value); }
        }

        /// <summary>
        /// Dependency Property for the CellSelectedCommand
        /// </summary>
        public ICommand CellSelectedCommand
        {
            get { return (ICommand)GetValue(CellSelectedCommandProperty); }
            set { SetValue(CellSelectedCommandProperty, value); }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Cached so the PropertyChanged handler can be detached when the DataContext changes;
        /// without this a replaced view model would keep driving this cell.
        /// </summary>
        private ExportCellViewModel ViewModel { get; set; }
        /// <summary>
        /// Null until a view model is attached, so every mouse handler uses a null-conditional call
        /// and mouse input is ignored until then.
        /// </summary>
        private ICanPtz Ptz => ViewModel?.Ptz;
        /// <summary>
        /// The border that originally held this cell, captured on first Load so a maximized cell
        /// can be put back where it came from.
        /// </summary>
        private Border ParentBorder { get; set; }
        #endregion
        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportVideoCellView" /> class.
        /// </summary>
        public ExportVideoCellView()
        {
            InitializeComponent();
            SubscribeToEvents();
            // Needed for Keyboard.Focus(this) to take effect; a non-focusable control cannot
            // receive keyboard focus.
            Focusable = true;
            Loaded += ExportVideoCellView_Loaded;
        }

        /// <summary>
        /// Update data context for this cell
        /// </summary>
        private void UpdateDataContext()
        {
            // Any DataContext other than an ExportCellViewModel, including null, leaves the
            // current view model and its subscription in place.
            if (!(DataContext is ExportCellViewModel viewModel))
            {
                return;
            }
            if (ViewModel != null)
            {
                // Unsubscribe from events on previous view model
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            ViewModel = viewModel;
            // The view model is given the overlay panel and the panel gets the same DataContext,
            // so both sides refer to the same instance.
            viewModel.VxdOverlayPanel = vxdOverlayPanel;
            vxdOverlayPanel.DataContext = viewModel;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ExportCellViewModel.IsExistingRecording)))
            {
                // Invert the state of `IsExistingRecording` as `OverlayPanel.IsHidden` behaves like
                // a "IsVisible" property, setting `IsHidden = false` will make it visible, and `= true` hides it.
                Dispatcher.Invoke(() => vxdOverlayPanel.IsHidden = !ViewModel.IsExistingRecording);
            }
            else if (e.PropertyName.Equals(nameof(ExportCellViewModel.IsFileLoaded)))
            {
                // Avoid raising CellSelectedCommand if the cell does not have media files, will also focus the cell
                if ((DataContext is ExportCellViewModel cellViewModel) && cellViewModel.IsFileLoaded)
                {
                    // Select the cell if it is not selected yet, then focus it
                    if (!cellViewModel.IsSelected)
                    {
                        // Executed only for unselected cells so reloading a file does not re-raise
                        // selection for a cell that is already selected.
                        CellSelectedCommand?.Execute(cellViewModel);
                    }

                    Dispatcher.Invoke(() => Keyboard.Focus(this));
                }
            }
        }

        /// <summary>
        /// Subscribe to events.
        /// </summary>
        private void SubscribeToEvents()
        {
            // Hides the overlay whenever the cell becomes invisible; IsHidden is the inverse of
            // visibility.
            IsVisibleChanged += (s, e) =>
            {
                vxdOverlayPanel.IsHidden = !(bool)e.NewValue;
            };

            DataContextChanged += (s, e) =>
            {
                UpdateDataContext();
            };

            // DataContext may already be set before this handler is attached, in which case
            // DataContextChanged does not fire again, so Load repeats the binding.
            Loaded += (s, e) =>
            {
                UpdateDataContext();
            };

            MouseWheel += (s, e) =>
            {
                 // Each gesture passes the current layoutRoot size so the PTZ logic can scale
                 // mouse positions to the visible area.
                 Ptz?.OnMouseWheel(layoutRoot.GetSize(), e);
            };

            MouseLeftButtonDown += (s, e) =>
            {
                 Ptz?.OnMouseLeftButtonDown(layoutRoot.GetSize(), e);
            };

            MouseLeftButtonUp += (s, e) =>
            {
                 Ptz?.OnMouseLeftButtonUp(layoutRoot.GetSize(), e);
            };

            MouseMove += (s, e) =>
            {
                 Ptz?.OnMouseMove(layoutRoot.GetSize(), e);
            };

            MouseDoubleClick += (s, e) =>
            {
                 Ptz?.OnMouseDoubleClick(layoutRoot.GetSize(), e);
            };

            MouseDown += (s, e) =>
            {
                Keyboard.Focus(this);
            };

            MouseUp += (s, e) =>
            {
                // Raised on any mouse button release, so every click in the cell selects it; the
                // argument is null when the DataContext is not a cell view model.
                CellSelectedCommand?.Execute(this.DataContext as ExportCellViewModel);
            };
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Maximize or Minimize the view when called.
        /// </summary>
        /// <param name="d">The cell whose property changed.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void IsMaximizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Order matters: a WPF element can have only one logical parent, so the cell is
            // detached from its current border before being attached to the other.
            var cell = (ExportVideoCellView)d;

            if ((bool)e.NewValue)
            {
                cell.ParentBorder.Child = null;
                cell.MaximizeCellBorder.Child = cell;
                // The maximize border takes the cell's DataContext while it hosts the cell, and is
                // cleared on restore so it holds no reference to the view model.
                cell.MaximizeCellBorder.DataContext = cell.DataContext;
                cell.UnmaximizedCellsContainer.Visibility = Visibility.Collapsed;
            }
            else
            {
                cell.MaximizeCellBorder.DataContext = null;
                cell.MaximizeCellBorder.Child = null;
                cell.ParentBorder.Child = cell;
                cell.UnmaximizedCellsContainer.Visibility = Visibility.Visible;
            }
        }
        #endregion

        private void ExportVideoCellView_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this);
            // Load fires again each time the cell is re-parented; keeping the first parent stops
            // the maximize border from being recorded as the home border.
            if (ParentBorder != null)
            {
                return;
            }
            ParentBorder = (Border)Parent;
        }
    }
}
