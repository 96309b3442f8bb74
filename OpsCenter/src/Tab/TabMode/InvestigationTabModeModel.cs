using Dranetia.Phoenix.Common;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.Playback;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Model for InvestigationMode
    /// </summary>
    [DataContract]
    public class InvestigationTabModeModel : TabModeModel
    {
        /// <summary>
        /// Constructs a new InvestigationTabModeModel
        /// </summary>
        public InvestigationTabModeModel()
            : base()
        {
            
        }

        /// <summary>
        /// Overriden to return false
        /// </summary> 
        public override bool IsSidePanelVisible
        {
            // Investigation mode always hides the side panel, whatever the base class would
            // return. There is no setter, so this cannot be switched on at runtime.
            get
            {
                return false;
            }
        }
    }
}
