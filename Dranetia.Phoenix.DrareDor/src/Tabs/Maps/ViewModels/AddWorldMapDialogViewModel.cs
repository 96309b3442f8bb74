/*
 * Adds a world map: SaveCore only creates a drawing of the "esri" kind with the trimmed name,
 * without any file, and stores it as SavedMap. A null result is reported as failure, and
 * exceptions go to the base Save, which logs them.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class AddWorldMapDialogViewModel : AddMapDialogViewModel
    {
        public AddWorldMapDialogViewModel(ISerenityClientService serenityClient, IFileIO fileIo) : base(serenityClient, fileIo)
        {
            MapType = MapTypeSelectionOption.EsriWorldMap;
        }

        protected override async Task<bool> SaveCore()
        {
            var success = false;
            var newDrawing =
                await SerenityClient.AddNewDrawing(Name.Trim(), "esri");
            if (newDrawing != null)
            {
                success = true;
                await newDrawing.Refresh();
                SetSavedMapModel(newDrawing);
            }

            return success;
        }
    }
}
