using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    /// <summary>
    /// Exports the configured system connections to a file.
    /// </summary>
    public partial class ExportSystemListWindow : HighVisibilityDialog
    {
        public ExportSystemListWindow()
        {
            InitializeComponent();
        }
    }
}
