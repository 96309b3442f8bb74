/*
 * Code-behind for the add or edit recording group dialog, with no logic of its own beyond building
 * the controls declared in its XAML.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules
{
    /// <summary>
    /// Interaction logic for AddOrEditRecordingGroupWindow.xaml
    /// </summary>
    public partial class AddOrEditRecordingGroupWindow : LargeHighVisibilityDialog
    {
        public AddOrEditRecordingGroupWindow()
        {
            // Must run first, so that elements declared in the XAML exist.
            InitializeComponent();
        }
    }
}
