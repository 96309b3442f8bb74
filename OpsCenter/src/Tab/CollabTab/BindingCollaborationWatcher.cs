/*
 * Records which caller last triggered a collaboration action, appending the current local time to
 * every value assigned before storing it.
 */
using Dranetia.Phoenix.Common;
using System;
using System.Runtime.CompilerServices;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    public class BindingCollaborationWatcher : NotifyPropertyChangedBase
    {
        private string _changeOriginator;

        public string ChangeOriginator
        {
            get
            {
                return _changeOriginator;
            }
            set
            {
                value = $"{value} - {DateTime.Now}";
                Set(ref _changeOriginator, value);
            }
        }

        /// <summary>
        /// With no argument, originator becomes the calling member's name, so a call from Refresh
        /// stores "Refresh - " followed by the time.
        /// </summary>
        public void OnCollaborationAction([CallerMemberName] string originator = "")
        {
            ChangeOriginator = originator;
        }
    }
}
