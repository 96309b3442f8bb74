/*
 * An empty internal class with only a no-argument constructor.
 */
namespace Dranetia.Phoenix.UI.Exports
{
    internal class ExportClipViewModel 
    {
       public ExportClipViewModel()
       {          

       }
    }
}
