using System.Windows;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.DrareDor.Views
{
    public partial class AboutWindow : HighVisibilityDialog
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
    }
}
