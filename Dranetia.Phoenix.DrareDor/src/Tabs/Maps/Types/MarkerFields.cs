/*
 * Declares the attribute schema for marker features as ArcGIS Field objects. Each field uses the
 * same constant for its name and alias and is created editable and nullable. FieldCollection
 * gathers all eight into a read-only list, so callers cannot add or remove fields.
 */
using Esri.ArcGISRuntime.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    internal static class MarkerFields
    {
        private const string TYPE = "Type";
        private const string IS_SELECTED = "IsSelected";
        private const string ANGLE = "Angle";
        private const string RESOURCE_INFO = "ResourceInfo";
        private const string SUB_TYPE = "SubType";
        private const string IS_DIRTY = "IsDirty";
        private const string IS_NEW = "IsNew";
        private const string MARKER_ID = "MarkerId";

        /// <summary>
        /// Text fields carry a maximum length of 256 for type and subtype and 2048 for resource
        /// info and marker id. Numeric fields pass 0.
        /// </summary>
        internal static readonly Field TypeField = new Field(FieldType.Text, TYPE, TYPE, 256, null, true, true);
        /// <summary>
        /// The selected, dirty and new states are stored as Int32 fields and not as a boolean type.
        /// </summary>
        internal static readonly Field IsSelectedField = new Field(FieldType.Int32, IS_SELECTED, IS_SELECTED, 0, null, true, true);
        internal static readonly Field AngleField = new Field(FieldType.Float32, ANGLE, ANGLE, 0, null, true, true);
        internal static readonly Field ResourceInfoField = new Field(FieldType.Text, RESOURCE_INFO, RESOURCE_INFO, 2048, null, true, true);
        internal static readonly Field SubTypeField = new Field(FieldType.Text, SUB_TYPE, SUB_TYPE, 256, null, true, true);
        internal static readonly Field IsDirtyField = new Field(FieldType.Int32, IS_DIRTY, IS_DIRTY, 0, null, true, true);
        internal static readonly Field IsNewField = new Field(FieldType.Int32, IS_NEW, IS_NEW, 0, null, true, true);
        internal static readonly Field MarkerId = new Field(FieldType.Text, MARKER_ID, MARKER_ID, 2048, null, true, true);

        /// <summary>
        /// The order here differs from the declaration order, with ResourceInfo first.
        /// </summary>
        public static IReadOnlyCollection<Field> FieldCollection { get; } = new ReadOnlyCollection<Field>(new List<Field>
        {
            ResourceInfoField,
            TypeField,
            SubTypeField,
            IsSelectedField,
            AngleField,
            IsDirtyField,
            IsNewField,
            MarkerId
        });
    }
}
