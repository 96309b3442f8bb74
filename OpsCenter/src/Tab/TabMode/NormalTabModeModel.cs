/*
 * Models the normal tab mode, taking everything from TabModeModel except side-panel visibility,
 * which it always reports as hidden.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Model for NormalTabMode
    /// </summary>
    [DataContract]
    public class NormalTabModeModel : TabModeModel
    {
        /// <summary>
        /// Constructs a new NormalTabModeModel
        /// </summary>
        public NormalTabModeModel()
            : base()
        {
        }

        /// <inheritdoc />
        public override bool IsSidePanelVisible
        {
            get
            {
                // The value is a constant false, ignoring any base-model state, and
                // CollabTabModeModel inherits it unchanged.
                return false;
            }
        }
    }
}
