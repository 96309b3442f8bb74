using System.Runtime.Serialization;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Model for CollabTabMode
    /// </summary>
    [DataContract]
    public class CollabTabModeModel : NormalTabModeModel
    {
        /// <summary>
        /// Constructs a new CollabTabModeModel
        /// </summary>
        public CollabTabModeModel() : base()
        {

        }
        
    }
}
