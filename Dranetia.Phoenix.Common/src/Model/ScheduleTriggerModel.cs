using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A trigger of a recording schedule.</summary>
    public class ScheduleTriggerModel : SeObservableObject
    {
        private string _id;
        private string _action;
        private string _event;
        private string _eventInactive;
        private int _preTrigger;
        private int _postTrigger;
        private int _timeout;
        private string _timeTableId;

        public virtual string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public virtual string Action
        {
            get => _action;
            set => Set(ref _action, value);
        }

        public virtual string Event
        {
            get => _event;
            set => Set(ref _event, value);
        }

        public virtual string EventInactive
        {
            get => _eventInactive;
            set => Set(ref _eventInactive, value);
        }

        public virtual int PreTrigger
        {
            get => _preTrigger;
            set => Set(ref _preTrigger, value);
        }

        public virtual int PostTrigger
        {
            get => _postTrigger;
            set => Set(ref _postTrigger, value);
        }

        public virtual int Timeout
        {
            get => _timeout;
            set => Set(ref _timeout, value);
        }

        public virtual string TimeTableId
        {
            get => _timeTableId;
            set => Set(ref _timeTableId, value);
        }

        private Dranetia.Serenity.Interfaces.RecordFramerate _framerate;

        /// <summary>The frame rate the trigger records at.</summary>
        public virtual Dranetia.Serenity.Interfaces.RecordFramerate Framerate
        {
            get => _framerate;
            set => Set(ref _framerate, value);
        }
    }
}
