/*
 * Contract for a change-notifying store of situation models, held in an observable list keyed by
 * string.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public interface IEventTypeListManager : System.ComponentModel.INotifyPropertyChanged
    {
        ObservableKeyedList<string, DrareDorSituationModel> MasterList { get; }
        void Add(IList<DrareDorSituationModel> situations);
        /// <summary>
        /// Unlike the batch overload, this reports which list operation the item caused.
        /// </summary>
        ListOperations Add(DrareDorSituationModel situation);
        void Clear();
    }
}
