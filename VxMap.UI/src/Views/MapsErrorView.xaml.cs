/*
 * Code-behind for the maps error screen that binds its markup to the injected MapsErrorViewModel.
 */
using VxMap.UI.ViewModels;

using System.Windows.Controls;

namespace VxMap.UI.Views
{
   public partial class MapsErrorView : UserControl
   {
      public MapsErrorView(MapsErrorViewModel mapsErrorViewModel)
      {
         InitializeComponent();
         DataContext = mapsErrorViewModel;
      }
   }    
}
