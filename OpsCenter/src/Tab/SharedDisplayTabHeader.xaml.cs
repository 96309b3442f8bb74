/*
 * A user control that only loads its XAML-defined content.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    using System.Windows.Controls;

    public partial class SharedDisplayTabHeader : UserControl
    {
        public SharedDisplayTabHeader()
        {
            InitializeComponent();
        }




    }
}
