/*
 * An MVVM Light message without a payload; recipients identify it by its type alone.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class SelectedSiteChangingMessage : MessageBase
    {
        public SelectedSiteChangingMessage() : base()
        {
        }
    }
}
