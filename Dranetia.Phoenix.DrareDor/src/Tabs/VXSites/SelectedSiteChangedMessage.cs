/*
 * Messenger payload holding a selected site and a flag for VX system selection.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class SelectedSiteChangedMessage : MessageBase
    {
        public DrareDorSiteModel SelectedSite { get; set; }

        public bool IsVxSystemSelected { get; set; }
    }
}
