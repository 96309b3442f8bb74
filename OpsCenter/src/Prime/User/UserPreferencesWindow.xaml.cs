using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Prime.User
{
    /// <summary>
    /// Interaction logic for UserPreferencesWindow.xaml
    /// </summary>
    public partial class UserPreferencesWindow : DialogWindow
    {
        public UserPreferencesWindow()
        {
            // Registered before InitializeComponent, so it runs ahead of the Loaded handler added
            // below.
            Loaded += (s,e) => this.ForceSoftwareRenderingForWindow();
            InitializeComponent();
            Loaded += UserPreferencesWindow_Loaded;
        }

        // This window doesn't automatically get focus when popping up, probably because this window is not focusable
        // When using the 'esc' button to close the window, it eats the focus and when popping up this window again,
        // it doesn't get focus, make the window have focus is a workaround to this issue
        private void UserPreferencesWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Always reopens on the first tab, whatever tab was selected last time.
            tabControl.SelectedIndex = 0;
            Focus();
        }
    }
}
