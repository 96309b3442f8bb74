/*
 * Code-behind for a themed help window. The constructor loads the markup and has the data context,
 * which the markup must set to a HelpWindowViewModel, load the help document. Once the window has
 * loaded, it is moved onto the visible workspace.
 */
using System.Windows;

using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.DrareDor.Views
{
    public partial class HelpWindow : ThemedWindow, ICloseable
    {
        #region Constructor
        public HelpWindow()
            : base()
        {
            this.InitializeComponent();
            this.Loaded += HelpWindow_Loaded;
            
            (this.DataContext as HelpWindowViewModel).LoadXpsDocument();
        }

        private void HelpWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var window = new MoveWindowHelper(this, false);
            window.EnsureWindowOnWorkspace(true);
        }
        #endregion
    }
}
