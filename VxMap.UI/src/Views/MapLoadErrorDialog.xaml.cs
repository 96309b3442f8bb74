/*
 * Code-behind for a map load error dialog that only loads its markup.
 */
using System.Windows.Controls;

namespace VxMap.UI.Views
{
   public partial class MapLoadErrorDialog : UserControl
   {
      public MapLoadErrorDialog()
      {
         InitializeComponent();
      }
   }    
}
