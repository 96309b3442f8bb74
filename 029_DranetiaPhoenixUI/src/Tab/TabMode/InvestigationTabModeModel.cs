using Dranetia.Phoenix.Common;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Communication.Playback;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Tasks;
using Dranetia.Phoenix.UI.Grid;
using Dranetia.Phoenix.Common.Navigation;
using Dranetia.Phoenix.UI.Prime.Video;
using Newtonsoft.Json;
using Dranetia.Phoenix.UI.Prime.PrimeApp;
using System.Xml.Serialization;
using Dranetia.Phoenix.UI.Prime.Video.Grid;
using Dranetia.Phoenix.UI.TabMode.Expanded;
using Dranetia.Phoenix.Common.Dragon;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.ErrorHandling;
using Dranetia.Phoenix.UI.Batch;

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
