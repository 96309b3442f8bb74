/*
 * Describes a layer: its attribute fields, renderer, tooltip text, label definition and layer
 * type. A fluent AbstractBuilder edits one instance in place; subclasses reuse it by passing their
 * own instance. Defaults are a black circle marker of size 10, an empty tooltip and a feature
 * layer. Build, called directly or through the implicit conversion, requires at least one field
 * and labels by the first field if no label was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VxMap.API.Models.Geometry;
using VxMap.API.Models.Labels;
using VxMap.API.Models.Renderers;
using VxMap.API.Models.Symbols;
using VxMap.API.Util;
using Color = VxMap.API.Models.Symbols.Color;

namespace VxMap.API.Models
{
    

	public class LayerMetadata<T> : MarshalByRefNoCleanup where T : Geometry.Geometry
	{
		/// <summary>
		/// Field compares by reference, so the same Field object added twice keeps one entry while
		/// two Field objects with one name both stay.
		/// </summary>
		private readonly HashSet<Field> _fields;

		protected LayerMetadata()
		{
			_fields = new HashSet<Field>();
			Renderer = new StaticRenderer(new MarkerSymbol(MarkerSymbol.Styles.Circle, Color.Black, 10));
			ToolTipDefinition = string.Empty;
			LayerType = LayerTypes.Feature;
		}
		public IReadOnlyCollection<Field> Fields => _fields;

		public Renderer Renderer { get; private set; }
		public string ToolTipDefinition { get; private set; }
		public virtual LabelDefinition LabelDefinition { get; private set; }
		public LayerTypes LayerType { get; private set; }

		public class Builder : AbstractBuilder<LayerMetadata<T>>
		{
			public Builder() : base(new LayerMetadata<T>())
			{
				
			}
		}

		public abstract class AbstractBuilder<Q> where Q : LayerMetadata<T>
		{
			public AbstractBuilder(Q defaultMetadata)
			{
				LayerMetadata = defaultMetadata;
			}

			/// <summary>
			/// Subclass builders such as CameraLayerMetadata.Builder set their own properties
			/// through this instance.
			/// </summary>
			protected internal Q LayerMetadata { get; }

			public LayerMetadata<T>.AbstractBuilder<Q> AddFields(IEnumerable<Field> fields)
			{
				foreach (var field in fields)
				{
					AddField(field);
				}
				return this;
			}

			private LayerMetadata<T>.AbstractBuilder<Q> AddField(Field field)
			{
				LayerMetadata._fields.Add(field);
				return this;
			}

			public LayerMetadata<T>.AbstractBuilder<Q> SetStaticSymbol(Symbol symbol)
			{
				LayerMetadata.Renderer = new StaticRenderer(symbol);
				return this;
			}

			public LayerMetadata<T>.AbstractBuilder<Q> SetRenderer(Renderer renderer)
			{
				LayerMetadata.Renderer = renderer;
				return this;
			}

			public LayerMetadata<T>.AbstractBuilder<Q> SetToolTipDefinition(string toolTipDefinition)
			{
				LayerMetadata.ToolTipDefinition = toolTipDefinition;
				return this;
			}

			public LayerMetadata<T>.AbstractBuilder<Q> SetLabelField(Field labelField)
			{
				// The implicit LabelDefinition conversion throws here if labelField is null.
				LayerMetadata.LabelDefinition = new LabelDefinition.Builder().SetField(labelField);
				return this;
			}

			public LayerMetadata<T>.AbstractBuilder<Q> SetLabelDefinition(LabelDefinition labelDefinition)
			{
				LayerMetadata.LabelDefinition = labelDefinition;
				return this;
			}

			public LayerMetadata<T>.AbstractBuilder<Q> MarkAsBaseLayer()
			{
				LayerMetadata.LayerType = LayerTypes.Base;
				return this;
			}
			public Q Build()
			{
				if (!LayerMetadata.Fields.Any())
				{
					throw new InvalidOperationException("Layer must define at least one field.");
				}
				if (LayerMetadata.LabelDefinition == null)
				{
					// First takes whichever field the HashSet enumerates first.
					LayerMetadata.LabelDefinition = new LabelDefinition.Builder().SetField(LayerMetadata.Fields.First());
				}
				return LayerMetadata;
			}

			/// <summary>
			/// Assigning a builder to a Q variable runs Build and its field check; every conversion
			/// returns the same instance.
			/// </summary>
			public static implicit operator Q(LayerMetadata<T>.AbstractBuilder<Q> builder)
			{
				return builder.Build();
			}
		}
	}
}
