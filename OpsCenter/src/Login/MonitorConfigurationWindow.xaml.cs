/*
 * Code-behind for a monitor configuration dialog. The constructor makes the decoder button focus
 * the decoder id box. It also rebuilds the download text block from localized strings, with a
 * hyperlink in the middle; activating the link hands its address to Process.Start.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Threading;

using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Interaction logic for MonitorConfigurationWindow.xaml
    /// </summary>
    public partial class MonitorConfigurationWindow : HighVisibilityDialog
    {
        public MonitorConfigurationWindow()
        {
            InitializeComponent();

            this.decoderButton.Click += (s, e) => this.decoderIdTextBox.Focus();

            this.LocalizeMirageDownloadTextBlock();
        }

        private void LocalizeMirageDownloadTextBlock()
        {
            // Clearing first replaces any content from the markup, so the block shows text part
            // one, the link, then part three, in that order.
            MirageDownloadText.Inlines.Clear();

            MirageDownloadText.Inlines.Add(PhoenixStrings.MirageDownloadText1);

            var hyperlink = new Hyperlink()
            {
                NavigateUri = new Uri("http://www.demoforge.com/dfmirage.htm")
            };
            hyperlink.Inlines.Add(PhoenixStrings.MirageDownloadText2);
            hyperlink.RequestNavigate += Hyperlink_RequestNavigate;

            MirageDownloadText.Inlines.Add(hyperlink);
            MirageDownloadText.Inlines.Add(PhoenixStrings.MirageDownloadText3);
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The handler opens the link itself; ToUncorruptedString supplies the string form of
            // the address that Process.Start receives.
            Process.Start(e.Uri.ToUncorruptedString());
        }
    }
}
