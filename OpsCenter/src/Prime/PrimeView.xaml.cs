/*
 * Code-behind for the prime view; the constructor only builds its XAML content, and Startup
 * performs no work.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Dranetia.Phoenix.UI.Prime
{
    /// <summary>
    /// Interaction logic for PrimeView.xaml
    /// </summary>
    public partial class PrimeView
    {
        public PrimeView()
        {
            InitializeComponent();
        }

        public void Startup()
        {

        }
    }
}
