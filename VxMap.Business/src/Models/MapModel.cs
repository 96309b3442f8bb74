using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Common.Logging;
using DataTypes.Filtering;
using Dranetia.Phoenix.Common;
using Interfaces.Enums;
using Interfaces.Models;

namespace VxMap.Business.Models
{
    /// <summary>
    /// One drawing as the map view shows it: loads it, filters its devices, counts them, answers what was tapped,
    /// and keeps each device's marker icon up to date. GIS maps (GisMapModel) and raster images (RasterMapModel)
    /// derive from it.
    /// </summary>
    public abstract class MapModel : NotifyPropertyChangedBase, IDisposable
    {
        protected MapModel(ILogger logger)
        {
            Logger = logger;
            LayerModels = new ObservableCollection<ILayerModel>();
            InitialMapViewpointModel = VxAPI.Models.InitialMapViewpointModel.NullImplementation;
        }

        protected ILogger Logger { get; }

        public string ID { get; protected set; }

        public string Name { get; protected set; }

        public DateTime LastModified { get; protected set; }

        public MapModes Mode { get; protected set; }

        /// <summary>
        /// Where the map opens; maps without one of their own open at the origin at scale 0.
        /// </summary>
        public IInitialMapViewpointModel InitialMapViewpointModel { get; set; }

        public ObservableCollection<ILayerModel> LayerModels { get; }

        /// <summary>
        /// Loads the drawing; false when it could not be loaded.
        /// </summary>
        public abstract Task<bool> Load();

        /// <summary>
        /// Shows only the devices the filter matches and returns how many are shown.
        /// </summary>
        public abstract Task<int> Filter(FeatureFilterExpression filter);

        public abstract Task<int> GetTotalFeatures();

        public abstract Task<List<MapObjectInfo>> GetTappedObjectInfo(object obj);

        public abstract bool ContainsVxResource(string vxResourceId);

        public abstract Task UpdateVxResource(string vxResourceId, string iconName);

        public abstract string GetIconName(string vxResourceId);

        /// <summary>
        /// Marks these devices as the selected ones; maps that select on the view itself ignore it.
        /// </summary>
        public virtual void Select(IEnumerable<DevicePlacement> placements)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
