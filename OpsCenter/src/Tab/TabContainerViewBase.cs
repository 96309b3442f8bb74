/*
 * An empty base type for tab container views, extending SeViewBase.
 */
using System.Windows;
using Dranetia.Phoenix.UI.View;

namespace Dranetia.Phoenix.UI.Tab
{    
    public class TabContainerViewBase : SeViewBase
    {
    }
}
