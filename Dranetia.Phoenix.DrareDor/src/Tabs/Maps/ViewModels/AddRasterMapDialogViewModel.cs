/*
 * Drives the dialog for adding a raster map: the user picks an image through SelectRasterCommand,
 * which fills FilePath, and saving is allowed only once the base checks pass and that file exists.
 * SaveCore then creates a new drawing through the Serenity client and uploads the chosen image to
 * it, with an image type taken from the file extension. On success it refreshes the drawing and
 * records it as the saved map model.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Serenity.Enums;
using System.IO;
using Dranetia.Phoenix.DrareDor.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class AddRasterMapDialogViewModel : AddMapDialogViewModel
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IFileIO _fileIo;
        /// <summary>
        /// Full path of the chosen image, set by SelectRaster or by binding and read by CanSave and
        /// SaveCore.
        /// </summary>
        private string _filePath;
        public AddRasterMapDialogViewModel(IGlobalWindowManager windowManager, IFileIO fileIo, ISerenityClientService serenityClient)
                : base(serenityClient, fileIo)
        {
            _windowMgr = windowManager;
            _fileIo = fileIo;
            SelectRasterCommand = new RelayCommand(SelectRaster);
            MapType = MapTypeSelectionOption.Raster;
            HeaderText = DrareDorStrings.AddRasterMapDialogHeader;
        }

        public RelayCommand SelectRasterCommand { get; }

        public string HeaderText { get; }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                Set(ref _filePath, value);
            }
        }

        /// <summary>
        /// Returns false when no drawing comes back, when SetImage reports failure, or when
        /// anything throws; a null Name makes Trim throw inside the try, which is caught and
        /// logged.
        /// </summary>
        protected override async Task<bool> SaveCore()
        {
            bool success = false;
            try
            {
                var drawing = await SerenityClient.AddNewDrawing(Name.Trim(), "serenity");
                if (drawing == null)
                {
                    Log.Error("No drawing returned.");
                    return false;
                }


                // Case is ignored, so "Plan.JPEG" gives ".JPEG", which is lowered to ".jpeg" and
                // maps to Jpg; a null FilePath gives a null extension, which the null-conditional
                // passes on to match no case, leaving the enum's default value.
                var fileExtension = Path.GetExtension(FilePath);
                var imageType = default(DrawingImageType);
                switch (fileExtension?.ToLowerInvariant())
                {
                    case ".png":
                        imageType = DrawingImageType.Png;
                        break;
                    case ".jpg":
                    case ".jpeg":
                        imageType = DrawingImageType.Jpg;
                        break;
                }

                var result = await drawing.SetImage(FilePath, imageType);
                success = result.IsSuccess;
                if (success)
                {
                    // Refresh completes before SetSavedMapModel, so the saved model receives the
                    // drawing in its refreshed state.
                    await drawing.Refresh();
                    SetSavedMapModel(drawing);
                }
            }
            catch (Exception ex)
            {
                Log.Debug($"Adding raster map failed: {ex}");
            }
            return success;
        }

        /// <summary>
        /// The file is checked on every evaluation, so a path deleted after selection disables
        /// saving again.
        /// </summary>
        protected override bool CanSave(ICloseable window)
        {
            return base.CanSave(window)
                && _fileIo.Exists(FilePath);
        }

        private void SelectRaster()
        {
            // The filter offers the same three extensions that SaveCore maps to image types.
            FilePath = _windowMgr.ShowOpenFileDialog(
                                    "Select an Image",
                                    ".png",
                                    "Images | *.jpg; *.jpeg; *.png;");
        }
    }
}
