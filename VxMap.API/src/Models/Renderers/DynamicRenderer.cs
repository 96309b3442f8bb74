/*
 * Pairs a field with a map from string values to symbols and a default symbol; the dictionary is
 * kept, not copied.
 */
using System.Collections.Generic;
using VxMap.API.Models.Symbols;

namespace VxMap.API.Models.Renderers
{
	public class DynamicRenderer : Renderer
	{
		public DynamicRenderer(Field field, IDictionary<string, Symbol> valueToSymbolMap, Symbol defaultSymbol)
		{
			Field = field;
			ValueToSymbolMap = valueToSymbolMap;
			DefaultSymbol = defaultSymbol;
		}

		public Field Field { get; }
		public IDictionary<string, Symbol> ValueToSymbolMap { get; }
		public Symbol DefaultSymbol { get; }
	}
}
