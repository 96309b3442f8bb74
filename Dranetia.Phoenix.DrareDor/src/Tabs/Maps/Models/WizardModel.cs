/*
 * Holds the shared state of a map-creation wizard as bindable properties: the source CAD files,
 * layer selections, drawings, the chosen target map, the converted geodatabase path and the upload
 * outcome. Scalar properties raise change notifications through Set. The collections are created
 * once and afterwards only emptied. Clear returns everything to its starting state and is also
 * called by the constructor, so a new instance and a cleared one start out the same.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public abstract class WizardModel : NotifyPropertyChangedBase
    {
        private bool _isLoading;
        private bool _existingMapSelected;
        private bool _newMapSelected;
        private OperationResult _uploadResult;
        private string _newMapName;
        private string _geoDatabasepath;
        private DrareDorDrawingModel _selectedDrawing;
        private MapQueryResult _mappingQueryResult;
        private PathItem _rasterFile;

        /// <summary>
        /// These four collections have private setters and this class only empties them, so
        /// bindings to them stay attached across Clear.
        /// </summary>
        public PathCollection CadFiles { get; private set; }
        public SelectableCollection<string> IncludedLayers { get; private set; }
        public SelectableCollection<string> CameraLayers { get; private set; }
        public DrawingCollection AllDrawings { get; private set; }

        public WizardModel()
        {
            CadFiles = new PathCollection();
            IncludedLayers = new SelectableCollection<string>();
            CameraLayers = new SelectableCollection<string>();
            AllDrawings = new DrawingCollection();
            // The collections must exist before this call because Clear empties them. Since Clear
            // is virtual, a derived override also runs here, before the derived constructor's own
            // body.
            Clear();
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { Set(ref _isLoading, value, nameof(IsLoading)); }
        }

        /// <summary>
        /// True once a non-blank path is set; for example, an empty or whitespace-only path gives
        /// false.
        /// </summary>
        public bool ConversionSuccess => !string.IsNullOrWhiteSpace(GeoDatabasePath);

        public OperationResult UploadResult
        {
            get { return _uploadResult; }
            set { Set(ref _uploadResult, value, nameof(UploadResult)); }
        }

        public bool ExistingMapSelected
        {
            get { return _existingMapSelected; }
            set { Set(ref _existingMapSelected, value, nameof(ExistingMapSelected)); }
        }

        public bool NewMapSelected
        {
            get { return _newMapSelected; }
            set { Set(ref _newMapSelected, value, nameof(NewMapSelected)); }
        }

        public string NewMapName
        {
            get { return _newMapName; }
            set { Set(ref _newMapName, value, nameof(NewMapName)); }
        }

        public string GeoDatabasePath
        {
            get { return _geoDatabasepath; }
            set
            {
                Set(ref _geoDatabasepath, value, nameof(GeoDatabasePath));
                // ConversionSuccess has no setter or field of its own, so its change is announced
                // here each time the path is assigned.
                NotifyPropertyChanged(nameof(ConversionSuccess));
            }
        }

        public DrareDorDrawingModel SelectedDrawing
        {
            get { return _selectedDrawing; }
            set { Set(ref _selectedDrawing, value, nameof(SelectedDrawing)); }
        }

        public MapQueryResult MappingQueryResult
        {
            get { return _mappingQueryResult; }
            set { Set(ref _mappingQueryResult, value, nameof(MappingQueryResult)); }
        }

        public PathItem RasterFile
        {
            get { return _rasterFile; }
            set { Set(ref _rasterFile, value, nameof(RasterFile)); }
        }

        public virtual void Clear()
        {
            CadFiles.Clear();
            IncludedLayers.Clear();
            CameraLayers.Clear();
            AllDrawings.Clear();
            IsLoading = false;
            // Reset defaults to the existing-map choice; the two flags are stored separately and
            // nothing here keeps them opposite.
            ExistingMapSelected = true;
            NewMapSelected = false;
            UploadResult = OperationResult.None;
            NewMapName = string.Empty;
            // Setting an empty path also raises ConversionSuccess, which then reads false.
            GeoDatabasePath = string.Empty;
            SelectedDrawing = null;
            MappingQueryResult = null;
            RasterFile = null;
        }
    }
}
