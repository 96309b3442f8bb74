/*
 * Code-behind for the pixel search range view. It registers itself with the shared joystick
 * manager while visible and unregisters when hidden. It also ties the helper's setup and cleanup
 * to the Loaded and Unloaded events.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public partial class PixelSearchRangeView : IJoystickListener
    {
        private readonly ViewOverCellHelper _viewOverCellHelper;
        /// <summary>
        /// Resolved once from the container when the type is first used, and shared by every
        /// instance.
        /// </summary>
        static readonly IJoystickManager _joystickManager = ViewModelLocator.Container.Resolve<IJoystickManager>();

        public PixelSearchRangeView()
        {
            InitializeComponent();

            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;
            _viewOverCellHelper = new ViewOverCellHelper(this);
            IsVisibleChanged += PixelSearchRangeView_IsVisibleChanged;
          
        }

        /// <summary>
        /// Registration follows visibility rather than loading, so a loaded but hidden view is not
        /// the joystick listener.
        /// </summary>
        void PixelSearchRangeView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
                _joystickManager.SetJoystickListener(this);
            else
                _joystickManager.UnsetJoystickListener(this);
           
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // The helper is set up before focus is requested on the search panel.
            _viewOverCellHelper.Setup();
            searchRangePanel.DispatcherFocus();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Cleanup is paired with the Setup call in Loaded, so every load is balanced by an
            // unload.
            _viewOverCellHelper.Cleanup();
        }
      
    }
}
