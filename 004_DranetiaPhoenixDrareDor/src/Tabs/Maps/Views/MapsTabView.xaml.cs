using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Models;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    /// <summary>
    /// Interaction logic for MapsTabView.xaml
    /// </summary>
    public partial class MapsTabView : UserControl
    {
        /// <summary>
        /// Holds no logic; the settings button, drawing list and data source grid get their
        /// behaviour from the data context.
        /// </summary>
        public MapsTabView()
        {
            InitializeComponent();
        }
    }
}
