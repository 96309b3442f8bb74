using System.Diagnostics;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Maps.Models
{
    /// <summary>
    /// Plain Model for related data to markers used for different maps
    /// </summary>
    [DebuggerDisplay("{" + nameof(ResourceType) + "} - {" + nameof(Name) + "}")]
    public class RelatedResourceModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Number and Name raise change notifications so bound views update when they are filled in
        /// after construction; Id and ResourceType are fixed once set.
        /// </summary>
        private int? _number;
        private string _name;

        /// <summary>
        /// Constructs a new <see cref="RelatedResourceModel"/>
        /// </summary>
        /// <param name="id">The related resource id</param>
        /// <param name="resourceType">The resource type as <see cref="MapResourceType"/></param>
        public RelatedResourceModel(string id, MapResourceType resourceType) : this(id, resourceType, null, null) { }

        /// <summary>
        /// Constructs a new <see cref="RelatedResourceModel"/>
        /// </summary>
        /// <param name="id">The related resource id</param>
        /// <param name="resourceType">The resource type as <see cref="MapResourceType"/></param>
        /// <param name="number">The resource number, if set</param>
        /// <param name="name">The resource name, if set</param>
        public RelatedResourceModel(string id,
                                    MapResourceType resourceType,
                                    int? number,
                                    string name)
        {
            // Number and Name are assigned through their setters, so they start out as given and
            // may be null.
            Id = id;
            ResourceType = resourceType;
            Number = number;
            Name = name;
        }

        /// <summary>
        /// Gets the resource id
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the resource type
        /// </summary>
        public MapResourceType ResourceType { get; }

        /// <summary>
        /// Gets or sets the serenity resource - this is only set externally to avoid contact with server when converting
        /// from <see cref="ISerMarker"/> to <see cref="MapMarkerModel"/>
        /// </summary>
        public ISerResourceBase Resource { get; set; }

        /// <summary>
        /// Gets or sets the resource number, if set
        /// </summary>
        public int? Number
        {
            get => _number;
            set => Set(ref _number, value);
        }

        /// <summary>
        /// Gets or sets the resource name. The name is set externally to avoid needing communication with server
        /// when converting from <see cref="ISerMarker"/> to <see cref="MapMarkerModel"/>
        /// </summary>
        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }
    }
}
