/*
 * Displays a text and an Instant; the control sets itself as its data context before
 * InitializeComponent loads the markup.
 */
using System.Windows.Controls;
using NodaTime;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Interaction logic for SnapshotOverlay.xaml
    /// </summary>
    public partial class SnapshotOverlay : UserControl
    {
        public SnapshotOverlay(string text, Instant time)
        {
            this.Text = text;
            this.Time = time;

            this.DataContext = this;
            InitializeComponent();
        }

        public Instant Time { get; }
        public string Text { get; }
    }
}
