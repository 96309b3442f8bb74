using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Maps.Icons;
using Dranetia.Serenity.Enums;
using System;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// Plain Model for drawings used for different maps
    /// </summary>
    public class MapDrawingModel : NotifyPropertyChangedBase, IMapResource
    {
        /// <summary>
        /// _originalName is the saved name; HasNameChanged compares _name against it, so IsDirty
        /// stays false until the name really differs from what was last saved.
        /// </summary>
        private string _name;
        private string _originalName;
        private string _newImageFilePath;

        /// <summary>
        /// This constructor is a convenience for tests
        /// </summary>
        public MapDrawingModel()
        { }

        /// <summary>
        /// Constructs a new <see cref="MapDrawingModel"/>
        /// </summary>
        /// <param name="id">The drawing id</param>
        /// <param name="name">The drawing name</param>
        /// <param name="provider">The provider for the source of the drawing. <see cref="Dranetia.Serenity.Interfaces.ISerDrawing"/> for a list of providers</param>
        /// <param name="imageType">The <see cref="Dranetia.Serenity.Enums.DrawingImageType"/> for the drawing</param>
        /// <param name="actions">The <see cref="IDrawingActions"/> instance to expose actions on the drawing</param>
        /// <param name="numberOfCameras">The number of cameras associated with the drawing</param>
        public MapDrawingModel(string id, string name, string provider, DrawingImageType imageType, IDrawingActions actions, int numberOfCameras = 0)
        {
            // Because _originalName already equals name, the Name setter below raises IsDirty but
            // HasNameChanged stays false for the initial value.
            _originalName = name; // Set first so that the name setter doesn't interpret this as a name change
            ID = id;
            Name = name;
            Provider = provider;
            DrawingActions = actions;
            ImageType = imageType;
            NumberOfCameras = numberOfCameras;
        }

        #region IMapResource

        string IMapResource.Id => ID;

        /// <summary>
        /// The drawing's name
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                // IsDirty is computed, so it only refreshes in bindings when a setter that feeds
                // it raises the change by hand.
                if (Set(ref _name, value)) NotifyPropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Gets the resource type for the map - in this case, <see cref="MapResourceType.Drawing"/>
        /// </summary>
        public MapResourceType ResourceType => MapResourceType.Drawing;


        /// <summary>
        /// Gets the icon target type for the drawing. - in this case, <see cref="IconTargetType.Drawing"/>.
        /// </summary>
        public IconTargetType MapIconTargetType => IconTargetType.Drawing;

        #endregion

        /// <summary>
        /// Gets or sets the drawing id.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the drawing provider <see cref="Dranetia.Serenity.Interfaces.ISerMap"/> for a list of providers
        /// </summary>
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the drawing image type. <see cref="Dranetia.Serenity.Interfaces.ISerDrawing"/> for a list of types
        /// </summary>
        public DrawingImageType ImageType { get; set; }

        /// <summary>
        /// Gets the number of cameras associated with this drawing.
        /// </summary>
        public int NumberOfCameras { get; }

        /// <summary>
        /// Gets the actions available for the drawing.
        /// </summary>
        public IDrawingActions DrawingActions { get; }

        /// <summary>
        /// Gets whether the drawing is provided by esri.
        /// </summary>
        public bool IsWorldMap => Provider.Equals("esri", StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Gets whether the name has been changed
        /// </summary>
        public bool HasNameChanged => !string.Equals(_name, _originalName);

        /// <summary>
        /// Gets whether the image file has been changed
        /// </summary>
        public bool HasImageFileChanged => !NewImageFilePath.IsNullOrEmpty();

        /// <summary>
        /// Gets whether there are changes to be saved.
        /// </summary>
        public bool IsDirty => HasNameChanged || HasImageFileChanged;

        /// <summary>
        /// Gets the new image file path from the client machine. This is used to upload orthographic or 360 degree drawings
        /// It will be <see langword="null"/> unless it has changed since the last update.
        /// </summary>
        public string NewImageFilePath
        {
            // A null or empty path means no image is pending upload; any other value makes
            // HasImageFileChanged true.
            get => _newImageFilePath;
            set
            {
                if (Set(ref _newImageFilePath, value))
                    NotifyPropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Called to alert the model that the drawing name has been successfully saved.
        /// If the drawing name is not successfully saved, the changes will be discarded when the map is
        /// reloaded.
        /// </summary>
        public void OnDrawingNameSaved()
        {
            // Adopting the current name as the saved one clears HasNameChanged; IsDirty is raised
            // by hand because _originalName has no setter that would do it.
            _originalName = _name;
            NotifyPropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// Called to alert the model that the drawing image file has been successfully uploaded to the server.
        /// If the drawing image file is not successfully uploaded, the changes will be discarded when the map is
        /// reloaded.
        /// </summary>
        public void OnImageFileSaved()
        {
            NewImageFilePath = null;
        }

        /// <summary>
        /// Discards any pending changes.
        /// </summary>
        public void DiscardChanges()
        {
            // With the parameterless constructor _originalName is null, so the current name is
            // kept rather than being replaced by null.
            Name = _originalName ?? _name;
            NewImageFilePath = null;
        }

        /// <inheritdoc />
        public override string ToString() => Name;
    }
}
