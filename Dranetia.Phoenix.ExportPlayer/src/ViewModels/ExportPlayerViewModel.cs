using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Command;
using GalaSoft.MvvmLight.Command;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Models;
using Dranetia.Phoenix.ExportPlayer.Services.FileParser.Parsers;
using Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager;
using Dranetia.Phoenix.ExportPlayer.Views;

namespace Dranetia.Phoenix.ExportPlayer.ViewModels
{
    /// <summary>
    /// The main window's view model: four cells played in sync by one playback manager, and the playlist of the
    /// clips of the opened exports. A clip is played by dragging it onto a cell, or by choosing it in the
    /// playlist, which loads it into the selected cell.
    /// </summary>
    public class ExportPlayerViewModel : CommonViewModelBase
    {
        private const int CELL_COUNT = 4;
        private readonly ICommonGlobalWindowManager _windowManager;

        public ExportPlayerViewModel(Func<ExportCellViewModel> createCell, IDispatcher dispatcher, ISchedulerFactory schedulerFactory,
            IClock clock, ICommonGlobalWindowManager windowManager)
        {
            _windowManager = windowManager;
            Cells = Enumerable.Range(0, CELL_COUNT).Select(_ => createCell()).ToList();
            var manager = new MultiUpExportPlaybackManager(Cells, dispatcher, schedulerFactory, clock);
            manager.Initialize();
            PlaybackManager = manager;
            NextClipCommand = new AsyncOneAtATimeCommand(manager.NextClip);
            PreviousClipCommand = new AsyncOneAtATimeCommand(manager.PreviousClip);
            EndOfPreviousClipCommand = new AsyncOneAtATimeCommand(manager.GoToEndOfPreviousClip);
            OpenCommand = new AsyncOneAtATimeCommand(Open);
            CellSelectedCommand = new RelayCommand<ExportCellViewModel>(SelectCell);
            SelectCell(Cells[0]);
        }

        public IReadOnlyList<ExportCellViewModel> Cells { get; }

        public IExportPlaybackManager PlaybackManager { get; }

        public ObservableCollection<ExportClipModel> Clips { get; } = new ObservableCollection<ExportClipModel>();

        public AsyncOneAtATimeCommand OpenCommand { get; }

        public AsyncOneAtATimeCommand NextClipCommand { get; }

        public AsyncOneAtATimeCommand PreviousClipCommand { get; }

        public AsyncOneAtATimeCommand EndOfPreviousClipCommand { get; }

        public RelayCommand<ExportCellViewModel> CellSelectedCommand { get; }

        public ExportCellViewModel SelectedCell => Cells.FirstOrDefault(cell => cell.IsSelected);

        /// <summary>Loads the clip chosen in the playlist into the selected cell.</summary>
        public Task LoadIntoSelectedCell(ExportClipFileInfo clip) =>
            clip is ExportClipModel model ? (SelectedCell ?? Cells[0]).LoadClip(model) : Task.CompletedTask;

        private void SelectCell(ExportCellViewModel cell)
        {
            if (cell == null)
            {
                return;
            }
            foreach (var other in Cells)
            {
                other.IsSelected = other == cell;
            }
            NotifyPropertyChanged(nameof(SelectedCell));
        }

        private async Task Open()
        {
            var files = _windowManager.ShowOpenFilesDialog("Open export", ".zip", "Exports (*.zip;*.xml)|*.zip;*.xml");
            foreach (var file in files)
            {
                // An export archive is checked for tampering; a bare clip list has no signature to check.
                var zip = file.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ? new ExportZipFileModel() : null;
                IParser parser = zip ?? (IParser)new ClipListParser();
                await parser.Open(new FileInfo(file));
                foreach (var metadata in parser.Clips)
                {
                    Clips.Add(new ExportClipModel(metadata));
                }
                if (zip != null)
                {
                    _windowManager.ShowDialog(new TamperValidationWindow { WindowMode = zip.TamperValidation });
                }
            }
        }
    }
}
