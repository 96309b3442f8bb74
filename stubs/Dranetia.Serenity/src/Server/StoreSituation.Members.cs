// Stand-in for the video server behind the client SDK (Dranetia.Serenity): what a situation (kind of event) keeps
// besides its type: who is notified of it, the data sources it is linked to and its alert sound.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Resources.Custom;
    using Dranetia.Serenity.Utils;

    public partial class StoreSituation
    {
        private readonly List<string> _resourceIds = new List<string>();
        private SerByteArray _audio;

        private ISerNotifications _notifications;

        public ISerNotifications Notifications
        {
            get => _notifications ?? (Origin as StoreSituation)?.Notifications ?? (_notifications = new StoreNotifications(this));
            set => _notifications = value;
        }

        /// <summary>A situation's fields are read-only to whoever may not manage events.</summary>
        public bool IsWritableFieldReadOnly(string arg0) => !ActingUserHolds(PermissionId.Events);

        /// <summary>The notifications of the situation; a new one is kept once it is saved.</summary>
        public Task<ISerNotifications> GetSerNotificationsCollection() =>
            Task.FromResult(Notifications);

        public Task GetResources(Func<PageData<ISerDataSource>, bool> pageCallback)
        {
            var linked = Store.DataSources().Where(d => _resourceIds.Contains(d.ID)).ToList();
            pageCallback?.Invoke(new PageData<ISerDataSource>(linked, linked.Count, linked.Count));
            return Task.CompletedTask;
        }

        public Task<bool> LinkResource(IList<string> resourceIds)
        {
            _resourceIds.AddRange(resourceIds.Where(id => !_resourceIds.Contains(id)).ToList());
            return SaveAsync();
        }

        public Task<bool> UnLinkResource(IList<string> resourceIds)
        {
            _resourceIds.RemoveAll(resourceIds.Contains);
            return SaveAsync();
        }

        /// <summary>The custom sound set on the situation; none while none is set.</summary>
        public Task<SerByteArray> GetAudioAsync(object arg0 = default, bool ensureNotNew = default) => Task.FromResult(_audio);

        /// <summary>Keeps the sound file's contents; a file that can't be read is refused.</summary>
        public Task<bool> SetAudioAsync(string audioFilePath)
        {
            if (!File.Exists(audioFilePath))
            {
                return Task.FromResult(false);
            }

            _audio = new SerByteArray { Bytes = File.ReadAllBytes(audioFilePath), ContentType = "audio/wav" };
            return SaveAsync();
        }

        public Task SetAudioAsync(ISerByteArray customAudioBinary)
        {
            _audio = new SerByteArray { Bytes = customAudioBinary.Bytes, ContentType = customAudioBinary.ContentType };
            return SaveAsync();
        }

        public Task<bool> DeleteAudioAsync()
        {
            var had = _audio != null;
            _audio = null;
            return had ? SaveAsync() : Task.FromResult(false);
        }

        /// <summary>Who is told of a situation; saving one that is new adds it to the situation's notifications.</summary>
        private class StoreNotifications : ISerNotifications
        {
            private readonly List<ISerNotification> _items = new List<ISerNotification>();
            private readonly StoreSituation _situation;

            internal StoreNotifications(StoreSituation situation)
            {
                _situation = situation;
            }

            public Task<ISerNotification> CreateNotification() => Task.FromResult<ISerNotification>(new Notification(this));

            public IEnumerator<ISerNotification> GetEnumerator() => _items.ToList().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            private class Notification : ISerNotification
            {
                private readonly StoreNotifications _owner;

                internal Notification(StoreNotifications owner)
                {
                    _owner = owner;
                }

                public string Id { get; } = Guid.NewGuid().ToString();

                public List<string> RoleIds { get; set; } = new List<string>();

                public List<string> UserIds { get; set; } = new List<string>();

                /// <summary>Keeps the notification (new: added to the situation's), on the run's latest state with its own fields.</summary>
                public Task<SerenityResponse> SaveAsync()
                {
                    Func<bool> keep = () =>
                    {
                        if (!_owner._items.Contains(this))
                        {
                            _owner._items.Add(this);
                        }

                        return true;
                    };
                    _ = _owner._situation.Store == null ? keep() : _owner._situation.Store.Change(keep, this);
                    return Task.FromResult(new SerenityResponse(true, null, null));
                }
            }
        }
    }
}
