using System;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// The persisted mode of a tab (normal, sequence, alarm sequence, investigation, ...): the
    /// settings its <see cref="TabModeViewModel"/> runs on, saved with the tab definition.
    /// </summary>
    [DataContract]
    public abstract class TabModeModel : SeObservableObject, ICloneable
    {
        private Guid _tabModeID = Guid.NewGuid();

        /// <summary>Identifies this mode instance in the logs.</summary>
        [DataMember]
        public Guid TabModeID
        {
            get { return _tabModeID; }
            set { Set(ref _tabModeID, value); }
        }

        /// <summary>Whether the tab shows the mode's side panel.</summary>
        public abstract bool IsSidePanelVisible { get; }

        /// <summary>
        /// Whether plug-in cells may stay open in a tab of the given mode type; the sequence modes
        /// fill the cells themselves, so a switch to them closes the plug-ins.
        /// </summary>
        public static bool PluginsAllowed(Type tabModeType)
        {
            return tabModeType == null || !typeof(SequenceTabModeModel).IsAssignableFrom(tabModeType);
        }

        /// <summary>Copies this mode's settings onto another mode.</summary>
        public virtual void CopyTo(TabModeModel tabMode)
        {
        }

        /// <summary>Whether another mode is of the same type with the same settings.</summary>
        public virtual bool IsEquivalentTo(TabModeModel tabMode)
        {
            return tabMode != null && tabMode.GetType() == GetType();
        }

        public virtual object Clone()
        {
            var clone = (TabModeModel)Activator.CreateInstance(GetType());
            clone.TabModeID = TabModeID;
            CopyTo(clone);
            return clone;
        }
    }
}
