/*
 * Holds a master list of situations keyed by SituationId. Adding a situation whose id is already
 * present updates the stored entry in place instead of inserting a second one, and the caller is
 * told which of the two happened. The batch overload runs every single add inside one MajorChange
 * scope on the list.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public class EventTypeListManager : SeObservableObject, IEventTypeListManager
    {
        public ObservableKeyedList<string, DrareDorSituationModel> MasterList { get; } = new ObservableKeyedList<string, DrareDorSituationModel>(situation => situation.SituationId);

        public ListOperations Add(DrareDorSituationModel situation)
        {
            var id = MasterList.KeySelector(situation);

            // Example: if "A" is stored and another situation with id "A" arrives, the stored
            // object takes its details and UPDATE is returned, so the list count stays the same.
            if (MasterList.TryGetValue(id, out var current))
            {
                current.UpdateSituationDetails(situation);

                return ListOperations.UPDATE;
            }

            MasterList.Add(situation);

            return ListOperations.ADD;
        }

        public void Add(IList<DrareDorSituationModel> situations)
        {
            // The using block disposes the scope when the loop ends, even if one Add throws
            // partway through.
            using (MasterList.MajorChange.Begin())
            {
                foreach (var situation in situations)
                {
                    Add(situation);
                }
            }
        }

        public void Clear()
        {
            MasterList.Clear();
        }
    }
}
