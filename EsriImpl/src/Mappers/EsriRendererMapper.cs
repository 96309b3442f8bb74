/*
 * Builds Esri renderers from model renderers and hands every symbol to a symbol mapper. A static
 * renderer becomes a simple renderer with one symbol. A dynamic renderer becomes a unique value
 * renderer keyed on one field, with a default symbol and one entry per value. Rotation settings
 * are added afterwards for either kind.
 */
using Esri.ArcGISRuntime.Symbology;
using System;
using System.Collections.Generic;
using System.Linq;
using VxMap.API.Models.Renderers;
using VxMap.API.Models.Symbols;
using Symbology = Esri.ArcGISRuntime.Symbology;
using VxMapRenderers = VxMap.API.Models.Renderers;
using VxMapSymbols = VxMap.API.Models.Symbols;

namespace EsriImpl.Mappers
{
    public class EsriRendererMapper
    {
        private readonly EsriSymbolMapper _symbolMapper;

        public EsriRendererMapper()
        {
            _symbolMapper = new EsriSymbolMapper();
        }

        public Symbology.Renderer Map(VxMapRenderers.Renderer renderer)
        {
            Symbology.Renderer esriRenderer;

            switch (renderer)
            {
                case VxMapRenderers.StaticRenderer map:
                    esriRenderer = Map(map);
                    break;
                case VxMapRenderers.DynamicRenderer map:
                    esriRenderer = Map(map);
                    break;
                default:
                    throw new NotSupportedException($"Mapping from {renderer.GetType()} to Esri Renderer unknown.");
            }

            // The rotation field is a sequence: empty means no rotation, and Single throws if it
            // holds more than one field. For a field named Heading, the expression becomes
            // "[Heading]".
            if (renderer.RotationField.Any())
            {
                esriRenderer.RotationExpression = $"[{renderer.RotationField.Single().Name}]";
                // The rotation type is cast between the two enums by numeric value.
                esriRenderer.RotationType = (Esri.ArcGISRuntime.Symbology.RotationType)renderer.RotationType;
            }

            return esriRenderer;
        }

        private Symbology.Renderer Map(StaticRenderer renderer)
        {
            return new SimpleRenderer(_symbolMapper.Map(renderer.Symbol));
        }

        private Symbology.Renderer Map(DynamicRenderer renderer)
        {
            var esriDefaultSymbol = _symbolMapper.Map(renderer.DefaultSymbol);
            return new UniqueValueRenderer(new[] { renderer.Field.Name }, GetUniqueValues(renderer.ValueToSymbolMap),
                "foo", esriDefaultSymbol);
        }

        private IEnumerable<UniqueValue> GetUniqueValues(IDictionary<string, VxMapSymbols.Symbol> valueToSymbolMap)
        {
            foreach (var vsm in valueToSymbolMap)
            {
                var esriSymbol = _symbolMapper.Map(vsm.Value);
                // Each map key becomes the single matching value for its symbol.
                yield return new UniqueValue("foo", "bar", esriSymbol, vsm.Key);
            }
        }
    }
}
