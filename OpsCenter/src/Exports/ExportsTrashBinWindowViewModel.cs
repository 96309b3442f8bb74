using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Exports
{
    /// <summary>
    /// The trash bin over the export archive window: the exports moved to the trash, and the restore of one (the
    /// archive's poll then lists it again).
    /// </summary>
    public class ExportsTrashBinWindowViewModel : ViewModelBase
    {
        private readonly ExportSerenityManager _exportSerenityManager;

        public ExportsTrashBinWindowViewModel(ExportManager exportManager)
        {
            _exportSerenityManager = exportManager.ExportSerenityManager;
            RestoreExportCommand = new AsyncDelegateCommand<ExportedDataSetModel>(RestoreAsync, export => export != null);
            LoadAsync().RunAsync();
        }

        public ObservableCollection<ExportedDataSetModel> TrashedExports { get; } = new ObservableCollection<ExportedDataSetModel>();

        /// <summary>Restores the given trashed export.</summary>
        public AsyncDelegateCommand<ExportedDataSetModel> RestoreExportCommand { get; }

        public async Task LoadAsync()
        {
            var exports = await _exportSerenityManager.GetExportsAsync(true);
            TrashedExports.Clear();
            foreach (var export in exports ?? new ExportedDataSetModel[0])
            {
                TrashedExports.Add(export);
            }
        }

        /// <summary>Restores the export; a restored one leaves the trash bin.</summary>
        public async Task RestoreAsync(ExportedDataSetModel export)
        {
            export.IsRestoring = true;
            if (await _exportSerenityManager.RestoreExportAsync(export.Export))
            {
                TrashedExports.Remove(export);
            }

            export.IsRestoring = false;
        }
    }
}
