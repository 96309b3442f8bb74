/*
 * Code-behind for a dialog that shows a document. On load it forces software rendering, fits the
 * viewer to its width and binds key commands from the data context, and it binds again whenever a
 * non-null data context arrives.
 */
using System.Windows;
using System.Windows.Controls;

using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Prime.Help
{
    /// <summary>
    /// Interaction logic for DocumentViewerWindow.xaml
    /// </summary>
    public partial class DocumentViewerWindow : DialogWindow
    {
         public DocumentViewerWindow(string filePath)
        {
            // This handler is subscribed before the one below, so software rendering is set before
            // the viewer is fitted when Loaded fires.
            Loaded += (s, e) => WindowExtensions.ForceSoftwareRenderingForWindow(this);

            InitializeComponent();
            FilePath = filePath;

            DataContextChanged += DocumentViewerWindow_DataContextChanged;

            Loaded += DocumentViewerWindow_Loaded;
        }

         public string FilePath { get; set; }


        void DocumentViewerWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // documentViewer is created by the XAML, so it exists only after InitializeComponent
            // has run, which is always before Loaded.
            documentViewer.FitToWidth();

            KeyBindingCommandUtil.BindAll(this.DataContext, this);
        }


        void DocumentViewerWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                KeyBindingCommandUtil.BindAll(this.DataContext, this);
            }
        }

    }
}
