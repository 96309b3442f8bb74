using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// A request to load the export archive list: asks the server for the exports (or those in the trash) and brings
    /// the shown list in line with them, keeping the models of exports still listed (their download state) and
    /// dropping those the server no longer has. A cancelled request leaves the list as it is.
    /// </summary>
    public class LoadExportArchiveListRequest
    {
        private readonly ExportSerenityManager _exportSerenityManager;
        private readonly ThreadSafeListWrapper<ExportedDataSetModel> _exportList;
        private readonly bool _trash;
        private volatile bool _cancelled;

        public LoadExportArchiveListRequest(ExportSerenityManager exportSerenityManager, ThreadSafeListWrapper<ExportedDataSetModel> exportList, bool trash)
        {
            _exportSerenityManager = exportSerenityManager;
            _exportList = exportList;
            _trash = trash;
        }

        public void Cancel() => _cancelled = true;

        public async Task Execute()
        {
            var exports = await _exportSerenityManager.GetExportsAsync(_trash);
            if (_cancelled || exports == null)
            {
                return;
            }

            foreach (var old in _exportList.Where(m => !exports.Any(e => SameExport(e, m))).ToList())
            {
                _exportList.Remove(old);
            }

            foreach (var export in exports)
            {
                var existing = _exportList.FirstOrDefault(m => SameExport(export, m));
                if (existing == null)
                {
                    _exportList.Add(export);
                }
                else
                {
                    existing.Export = export.Export;
                }
            }
        }

        private static bool SameExport(ExportedDataSetModel a, ExportedDataSetModel b) =>
            a.Export != null && b.Export != null && a.Export.Name == b.Export.Name && a.Export.Initiated == b.Export.Initiated;
    }
}
