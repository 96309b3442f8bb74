/*
 * Code-behind that only loads its XAML through InitializeComponent.
 */
namespace VxMap.UI.Views
{
    public partial class TplDetailsView
    {
        public TplDetailsView()
        {
            InitializeComponent();
        }
    }
}
