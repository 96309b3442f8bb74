using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// A view for filtering exports.
    /// </summary>
    public partial class ExportFiltersView : UserControl
    {
        public ExportFiltersView()
        {
            this.InitializeComponent();
        }
    }
}
