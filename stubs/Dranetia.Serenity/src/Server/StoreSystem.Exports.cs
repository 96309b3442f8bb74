// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the exports of a system.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreSystem
    {
        /// <summary>Holds a new export of the user's and starts its job; an export with no clip is refused.</summary>
        public Task<bool> AddExport(ISerNewExport serNewExport)
        {
            var store = _store;
            var clips = (serNewExport.Export_Clips ?? new List<ISerNewExportClip>()).OfType<SerNewExportClip>().Select(c =>
            {
                var dataSource = store.FindDataSource(c.Data_Source_ID);
                return new SerExportClip
                {
                    DataSourceId = c.Data_Source_ID, StartTime = c.Start_Time.ToUniversalTime(), EndTime = c.End_Time.ToUniversalTime(),
                    DataEncodingID = c.DataEncodingID, DataSourceName = dataSource?.Name, DataSourceNumber = dataSource?.Number,
                };
            }).ToList();
            if (clips.Count == 0)
            {
                return Task.FromResult(false);
            }

            var export = new StoreExport(store, serNewExport.Name, _user.Name, serNewExport.Protect, clips);
            export.SaveAsync();
            Task.Run(() => export.Run());
            return Task.FromResult(true);
        }

        /// <summary>The exports' settings: protected while the export configuration holds a password.</summary>
        public Task<ISerExports> GetExportsAsync()
        {
            var store = _store;
            return Task.FromResult<ISerExports>(new ExportSettings { ProtectEnabled = !string.IsNullOrEmpty(store.ConfigSection<StoreConfigExport>(store.Id, "export", null).Protect) });
        }

        /// <summary>The exports the system holds, those in the trash or the others.</summary>
        internal IEnumerable<ISerExport> Exports(bool trash) => _store.Exports().Where(e => e.Trashed == trash);

        private class ExportSettings : ISerExports
        {
            public bool ProtectEnabled { get; set; }
        }
    }
}
