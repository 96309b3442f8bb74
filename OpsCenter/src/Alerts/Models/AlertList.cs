/*
 * Keyed observable list of alerts, keyed by GetKey, that recounts its alerts after every
 * collection change. It keeps three counts: alerts needing acknowledgement, alerts not needing it,
 * and alerts showing a popup banner. Every alert falls into exactly one of the first two, so those
 * two always add up to Count; the banner count is separate. Only CollectionChanged triggers a
 * recount, so a flag changed on an alert already in the list shows up at the next add, remove or
 * other change.
 */
using System.Collections.Generic;using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Logging;


namespace Dranetia.Phoenix.UI.Alerts.Models
{
    /// <summary>
    /// Maintains list of unacknowledged alerts.  This is a list of alerts such as, <see cref="EventAlert"/>s,<see cref="DeviceHealthAlert"/>s, and <see cref="HostHealthAlert"/>s .
    /// It is used to Interact with underlying collection of <see cref="IAlert"/>s, bubble up alert count changes, etc.. 
    /// </summary>
    public class AlertList : ObservableKeyedList<string, IAlert>
    {
        #region Fields


        /// <summary>
        /// These fields are backing values, changed only through the private setters below.
        /// </summary>
        private int _ackNeededCount;
        private int _noAckNeededCount;
        private int _popupBannerCount;

        #endregion

        #region Construction and Finalization

        /// <summary>
        /// Subscribing in the constructor means every later change to the collection recounts the
        /// alerts.
        /// </summary>
        public AlertList()
            : base(a => a.GetKey())
        {
            CollectionChanged += AlertList_CollectionChanged;
        }
      
        #endregion

        #region Properties

        public int AckNeededCount
        {
            get
            {
                return _ackNeededCount;
            }
            private set
            {
                if (_ackNeededCount != value)
                {
                    _ackNeededCount = value;
                    NotifyPropertyChanged("AckNeededCount");
                }
            }
        }

        public int NoAckNeededCount
        {
            get
            {
                return _noAckNeededCount;
            }
            private set
            {
                if (_noAckNeededCount != value)
                {
                    _noAckNeededCount = value;
                    NotifyPropertyChanged("NoAckNeededCount");
                }
            }
        }

        public int PopupBannerCount
        {
            get
            {
                return _popupBannerCount;
            }
            private set
            {
                if (_popupBannerCount != value)
                {
                    _popupBannerCount = value;
                    NotifyPropertyChanged("PopupBannerCount");
                }
            }
        }

        #endregion

        #region Event Handlers

        private void AlertList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateAlertCounts();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rescans the whole list on each change instead of adjusting the counts step by step.
        /// Example: three alerts, two needing acknowledgement and one with a banner, give 2, 1 and
        /// 1.
        /// </summary>
        private void UpdateAlertCounts()
        {
            int ackCount = 0;
            int noAckCount = 0;
            int popupBannerCount = 0;

            //Get current count.
            for (int i = 0; i < Count; i++)
            {
                if (i < Count)
                {
                    if (this[i].NeedsAcknowledgement)
                    {
                        ackCount++;
                    }
                    else
                    {
                        noAckCount++;
                    }

                    if (this[i].PopupBanner)
                    {
                        popupBannerCount++;
                    }
                }
            }

            // Each setter notifies only when its value changes, so a change that leaves the counts
            // the same raises no count events.
            AckNeededCount = ackCount;
            NoAckNeededCount = noAckCount;
            PopupBannerCount = popupBannerCount;
        }

        #endregion

    }
}
