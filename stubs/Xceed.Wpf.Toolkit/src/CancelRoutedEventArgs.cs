// Stand-in for the Xceed toolkit's Xceed.Wpf.Toolkit.Core.CancelRoutedEventArgs: a routed event a handler can cancel.
using System.Windows;

namespace Xceed.Wpf.Toolkit.Core
{
    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget) =>
            ((CancelRoutedEventHandler)genericHandler)(genericTarget, this);
    }
}
