/*
 * Wraps a drawing together with the viewpoint the map should open at. Id, name and modification
 * time are read live from the drawing. Equality and hashing use only the drawing id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common;

namespace VxMap.VxAPI.Models
{
    public class MapInfo : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Without an explicit viewpoint, the shared zero viewpoint is used.
        /// </summary>
        internal MapInfo(Dranetia.Serenity.Interfaces.ISerDrawing drawing)
            : this(drawing, VxMap.VxAPI.Models.InitialMapViewpointModel.NullImplementation)
        {
        }

        internal MapInfo(Dranetia.Serenity.Interfaces.ISerDrawing drawing, 
                                  Interfaces.Models.IInitialMapViewpointModel initialMapViewpointModel)
        {
            Drawing = drawing;
            InitialMapViewpointModel = initialMapViewpointModel;
        }

        public string ID => Drawing.ID;
        public string Name => Drawing.Name;
        /// <summary>
        /// A drawing with no modification time reports DateTime's default value instead of null.
        /// </summary>
        public DateTime LastModified => Drawing.LastModified ?? new DateTime();

        public Dranetia.Serenity.Interfaces.ISerDrawing Drawing { get; }

        public Interfaces.Models.IInitialMapViewpointModel InitialMapViewpointModel { get; }

        /// <summary>
        /// Turns each marker returned by the drawing into a point from its X and Y, and copies the
        /// result into a list.
        /// </summary>
        public async Task<IReadOnlyCollection<System.Windows.Point>> GetFeaturePoints()
        {
            return (await Drawing.GetMarkers(null, false))
                .Select(m => new System.Windows.Point(m.X, m.Y)).ToList();
        }

        /// <summary>
        /// Two instances with the same ID are equal even if they hold different drawing objects or
        /// viewpoints. GetHashCode uses the same ID, so the two stay consistent in sets and
        /// dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MapInfo map)
                return map.ID == this.ID;

            return false;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
