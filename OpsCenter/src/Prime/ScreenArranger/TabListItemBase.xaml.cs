/*
 * Common UserControl base type for the tab and investigation list items; it declares no members of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab.Navigation;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Class TabListItemBase
    /// </summary>
    public class TabListItemBase : UserControl
    {
        public TabListItemBase()
        {
        }
    }
}
