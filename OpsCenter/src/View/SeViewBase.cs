/*
 * A base user control that exposes its WPF DataContext through the ISeViewBase interface, so code
 * that holds only the interface can read and replace the view's data context.
 */
using System.Reactive.Disposables;

using GalaSoft.MvvmLight.Messaging;

using Dranetia.Phoenix.Common.Instrumentation;
using Dranetia.Phoenix.Common.Threading;

using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.View
{
    public class SeViewBase : UserControl, ISeViewBase
    {
        public SeViewBase()
        {
        }

        object ISeViewBase.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
