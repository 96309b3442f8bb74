/*
 * Adds a map backed by an image or DWG file. The user picks a file through the window manager, and
 * CanSave requires both a non-blank name and an existing file. SaveCore creates a drawing, uploads
 * the file as its image and stores the result as the saved map. If any step after the drawing is
 * created fails, the drawing is deleted again so no drawing without an image is left behind. The
 * filter and default extension for the open-file dialog come from whoever sets those properties.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight.Command;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class AddFileBasedMapDialogViewModel : AddMapDialogViewModel
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IFileIO _fileIo;
        private string _filePath;
        private string _openFileFilter;
        private string _defaultFileExtension;

        public AddFileBasedMapDialogViewModel(IGlobalWindowManager windowManager, IFileIO fileIo,
            ISerenityClientService serenityClient) : base(serenityClient, fileIo)
        {
            _fileIo = fileIo;
            _windowMgr = windowManager;
            SelectFileCommand = new RelayCommand(SelectFile);
        }

        public RelayCommand SelectFileCommand { get; }

        public string FilePath
        {
            get => _filePath;
            set => Set(ref _filePath, value);
        }

        public string DefaultFileExtension
        {
            get => _defaultFileExtension;
            set => Set(ref _defaultFileExtension, value);
        }

        public string OpenFileFilter
        {
            get => _openFileFilter;
            set => Set(ref _openFileFilter, value);
        }

        /// <summary>
        /// Failures are reported by returning false rather than by throwing: exceptions are logged
        /// here, so the base Save only sees the result and shows its generic error.
        /// </summary>
        protected override async Task<bool> SaveCore()
        {
            var success = false;
            ISerDrawing newDrawing = null;
            try
            {
                newDrawing =
                    await SerenityClient.AddNewDrawing(Name.Trim(), "serenity");
                if (newDrawing == null)
                {
                    Log.Error("No drawing returned.");
                    return false;
                }

                // Case is folded, so for example "Plan.JPEG" gives ".jpeg" and maps to JPEG; any
                // other extension leaves Invalid, which is still passed to SetImage.
                var extension = Path.GetExtension(FilePath).ToLowerInvariant();
                var drawingType = DrawingImageType.Invalid;
                switch (extension)
                {
                    case ".dwg":
                        drawingType = DrawingImageType.DWG;
                        break;
                    case ".png":
                        drawingType = DrawingImageType.PNG;
                        break;
                    case ".jpg":
                    case ".jpeg":
                        drawingType = DrawingImageType.JPEG;
                        break;
                }

                var test = await newDrawing.SetImage(FilePath, drawingType);
                success = test.IsSuccess;
                if (success)
                {
                    await newDrawing.Refresh();
                    SetSavedMapModel(newDrawing);
                }
            }
            catch (Exception ex)
            {
                Log.Debug($"Adding file based map failed: {ex}");
            }

            // Undo step: a drawing that was created but whose image could not be set, or whose
            // save threw, is deleted. A failed delete is only logged, and the method still returns
            // false.
            if (!success && newDrawing != null)
            {
                try
                {
                    await newDrawing.DeleteAsync();
                }
                catch (Exception ex)
                {
                    Log.Debug($"Deleting file based map failed: {ex}");
                }
            }

            return success;
        }

        protected override bool CanSave(ICloseable window)
        {
            // Save stays disabled until FilePath names a file that the file IO reports as
            // existing.
            return base.CanSave(window) && _fileIo.Exists(FilePath);
        }

        private void SelectFile()
        {
            // FilePath takes whatever the dialog returns, and Set raises the change notification
            // that CanSave depends on.
            FilePath = _windowMgr.ShowOpenFileDialog(PhoenixStrings.AddMapOpenFileDialogTitle, DefaultFileExtension, OpenFileFilter);
        }
    }
}
