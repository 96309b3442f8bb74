/*
 * Renderer holding one symbol, with no per-value lookup.
 */
using VxMap.API.Models.Symbols;

namespace VxMap.API.Models.Renderers
{
	public class StaticRenderer : Renderer
	{
		public StaticRenderer(Symbol symbol)
		{
			Symbol = symbol;
		}

		public Symbol Symbol { get; }
	}
}
