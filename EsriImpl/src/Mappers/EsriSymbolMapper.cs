/*
 * Converts model symbols into Esri symbols through one AutoMapper configuration, built once in the
 * static constructor. The public Map picks an overload by runtime type, and each overload asks the
 * shared mapper for the matching Esri type. Unknown symbol types raise NotSupportedException.
 * Picture symbols are constructed from an image path or from image bytes, and colors are rebuilt
 * from their alpha, red, green and blue parts.
 */
using AutoMapper;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using System;
using System.Drawing;
using VxMap.API.Models.Symbols;
using Color = VxMap.API.Models.Symbols.Color;
using FillSymbol = VxMap.API.Models.Symbols.FillSymbol;
using LineSymbol = VxMap.API.Models.Symbols.LineSymbol;
using MarkerSymbol = VxMap.API.Models.Symbols.MarkerSymbol;
using Symbol = Esri.ArcGISRuntime.Symbology.Symbol;

namespace EsriImpl.Mappers
{
    public class EsriSymbolMapper
    {
        /// <summary>
        /// Shared by every instance. The line symbol conversion reads it only when a conversion
        /// runs, which is after it has been assigned.
        /// </summary>
        private static readonly IMapper _mapper;

        static EsriSymbolMapper()
        {
            var config = new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<Color, System.Drawing.Color>().ConvertUsing(p => System.Drawing.Color.FromArgb(p.A, p.R, p.G, p.B));
                cfg.CreateMap<MarkerSymbol, SimpleMarkerSymbol>();
                cfg.CreateMap<LineSymbol, SimpleLineSymbol>();
                cfg.CreateMap<FillSymbol, SimpleFillSymbol>();
                // Conversions to the abstract Esri line symbol build a simple line symbol
                // directly, casting the style by value and converting the color through the same
                // mapper.
                cfg.CreateMap<LineSymbol, Esri.ArcGISRuntime.Symbology.LineSymbol>().ConvertUsing(p => new SimpleLineSymbol((SimpleLineSymbolStyle)p.Style, _mapper.Map<System.Drawing.Color>(p.Color), p.Width));
                cfg.CreateMap<UriPictureSymbol, PictureMarkerSymbol>().ConstructUsing(p => new PictureMarkerSymbol(p.ImagePath));
                cfg.CreateMap<BinaryPictureSymbol, PictureMarkerSymbol>().ConstructUsing(p => new PictureMarkerSymbol(new RuntimeImage(p.Image)));
            });

            _mapper = config.CreateMapper();
        }

        public Symbol Map(VxMap.API.Models.Symbols.Symbol symbol)
        {
            // Cases are tested in order, so a type that derives from an earlier case's type takes
            // that earlier branch.
            switch (symbol)
            {
                case VxMap.API.Models.Symbols.MarkerSymbol sym:
                    return Map(sym);
                case VxMap.API.Models.Symbols.LineSymbol sym:
                    return Map(sym);
                case VxMap.API.Models.Symbols.FillSymbol sym:
                    return Map(sym);
                case VxMap.API.Models.Symbols.UriPictureSymbol sym:
                    return Map(sym);
                case VxMap.API.Models.Symbols.BinaryPictureSymbol sym:
                    return Map(sym);
            }

            throw new NotSupportedException($"Mapping from {symbol.GetType()} to Esri Symbol unknown.");
        }

        public SimpleMarkerSymbol Map(MarkerSymbol symbol)
        {
            return _mapper.Map<SimpleMarkerSymbol>(symbol);
        }

        public SimpleLineSymbol Map(LineSymbol symbol)
        {
            return _mapper.Map<SimpleLineSymbol>(symbol);
        }

        public SimpleFillSymbol Map(FillSymbol symbol)
        {
            return _mapper.Map<SimpleFillSymbol>(symbol);
        }

        public PictureMarkerSymbol Map(UriPictureSymbol symbol)
        {
            return _mapper.Map<PictureMarkerSymbol>(symbol);
        }

        public PictureMarkerSymbol Map(BinaryPictureSymbol symbol)
        {
            return _mapper.Map<PictureMarkerSymbol>(symbol);
        }
    }
}
