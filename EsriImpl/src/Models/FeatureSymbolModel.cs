/*
 * Base for symbol sets: each derived constructor creates its symbols through InitializeSymbol,
 * which records them so SetSymbolSize can resize the whole set at once.
 */
using System.Collections.Generic;
using System.Drawing;
using Size = System.Windows.Size;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using EsriImpl.Util;

namespace EsriImpl.Models
{
	public abstract class FeatureSymbolModel
	{
		protected FeatureSymbolModel()
		{
			Symbols = new List<PictureMarkerSymbol>();
		}
	    protected List<PictureMarkerSymbol> Symbols { get; }

	    /// <summary>
	    /// Changes the shared symbol instances in place, and does nothing when no symbol has been
	    /// created yet.
	    /// </summary>
	    public void SetSymbolSize(Size size)
	    {
	        foreach (var symbol in Symbols)
	        {
	            symbol.Height = size.Height;
	            symbol.Width = size.Width;
	        }
	    }

		protected PictureMarkerSymbol InitializeSymbol(Bitmap bitmap)
		{
		    var symbol = new PictureMarkerSymbol(new RuntimeImage(bitmap.ToBytes()));
		    Symbols.Add(symbol);
			return symbol;
		}
	}
}
