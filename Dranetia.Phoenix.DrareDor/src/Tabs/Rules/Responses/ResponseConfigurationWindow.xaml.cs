using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Interaction logic for ResponseConfigurationWindow.xaml
    /// </summary>
    public partial class ResponseConfigurationWindow : LargeHighVisibilityDialog
    {
        public ResponseConfigurationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Return, arrow and paging keys are turned straight into the matching editing commands
        /// on the text box. Enter then adds a line and the arrows move between lines in the dialog.
        /// The event is marked handled for these keys, so it stops routing.
        /// </summary>
        private void TextBox_OnPreviewKeyDown( object sender, KeyEventArgs args )
        {
            if ( !( sender is System.Windows.Controls.TextBox textBox ) )
                return;

            switch ( args.Key )
            {
                case Key.Return:
                    EditingCommands.EnterParagraphBreak.Execute( null, textBox );
                    break;
                case Key.Up:
                    EditingCommands.MoveUpByLine.Execute( null, textBox );
                    break;
                case Key.Down:
                    EditingCommands.MoveDownByLine.Execute( null, textBox );
                    break;
                case Key.PageUp:
                    EditingCommands.MoveUpByPage.Execute( null, textBox );
                    break;
                case Key.PageDown:
                    EditingCommands.MoveDownByPage.Execute( null, textBox );
                    break;
                default:
                    return;
            }

            args.Handled = true;
        }
    }
}
