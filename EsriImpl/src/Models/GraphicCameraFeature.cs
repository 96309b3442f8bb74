/*
 * Keeps a map graphic for a camera feature, with a symbol that reflects the camera's type and its
 * offline, alarm and lock state. The graphic is created once from the feature's geometry when the
 * object is built. Each status setter replaces the symbol only when its value actually changes.
 * Symbols come from a supplied symbol model, chosen by one priority order in GetSymbol.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using static EsriImpl.Models.CameraFeature;

namespace EsriImpl.Models
{
    internal class GraphicCameraFeature : CameraFeature, IGraphicFeatureProxy
    {
        private readonly CameraSymbolModel _cameraSymbolModel;
        public Graphic Graphic { get; }

        /// <summary>
        /// Builds a temporary camera feature only to pass its parts on to the other constructor.
        /// </summary>
        public GraphicCameraFeature(Feature feature, string cameraTypeAttrKey, int cameraNumber, CameraSymbolModel cameraSymbolModel) : this(new CameraFeature(feature, cameraTypeAttrKey, cameraNumber), cameraSymbolModel)
        {
        }

        public GraphicCameraFeature(CameraFeature cameraFeature, CameraSymbolModel cameraSymbolModel) : base(cameraFeature.Feature, cameraFeature.CameraTypeAttrKey, cameraFeature.CameraNumber)
        {
            _cameraSymbolModel = cameraSymbolModel;
            // The symbol model is stored first because GetGraphic reads it. All flags are still
            // false here, so the initial graphic uses the default symbol for the type.
            Graphic = GetGraphic();
        }

        public override bool IsAlarmed
        {
            get => base.IsAlarmed;
            set
            {
                // Comparing with the current value skips redundant symbol lookups. The base value
                // is set before GetSymbol runs, so the new state is used.
                if (value != IsAlarmed)
                {
                    base.IsAlarmed = value;
                    Graphic.Symbol = GetSymbol();
                }
            }
        }

        public override bool IsLocked
        {
            get => base.IsLocked; set
            {
                if (value != IsLocked)
                {
                    base.IsLocked = value;
                    Graphic.Symbol = GetSymbol();
                }
            }
        }

        public override bool IsOffline
        {
            get => base.IsOffline; set
            {
                if (value != IsOffline)
                {
                    base.IsOffline = value;
                    Graphic.Symbol = GetSymbol();
                }
            }
        }

        private Graphic GetGraphic()
        {
            Symbol symbol = GetSymbol();
            return new Graphic(Feature.Geometry, symbol);
        }

        /// <summary>
        /// Offline wins over alarm, and alarm wins over lock. An alarmed, locked fixed camera gets
        /// PtzAlarmLockedSymbol, because lock is checked before type inside the alarm branch. A
        /// locked camera that is not alarmed gets PtzLockedSymbol whatever its type. An offline
        /// camera of unknown type keeps the default symbol, which is UnknownSymbol.
        /// </summary>
        private Symbol GetSymbol()
        {
            Symbol symbol = GetDefaultSymbol();

            if (IsOffline)
            {
                switch (CameraType)
                {
                    case CameraEnumType.Fixed:
                        symbol = _cameraSymbolModel.FixedOfflineSymbol;
                        break;
                    case CameraEnumType.Immersive:
                        symbol = _cameraSymbolModel.ImmersiveOfflineSymbol;
                        break;
                    case CameraEnumType.Ptz:
                        symbol = _cameraSymbolModel.PtzOfflineSymbol;
                        break;
                }
            }
            else if (IsAlarmed)
            {
                if (IsLocked)
                {
                    symbol = _cameraSymbolModel.PtzAlarmLockedSymbol;
                }
                else
                {
                    switch (CameraType)
                    {
                        case CameraEnumType.Fixed:
                            symbol = _cameraSymbolModel.FixedAlarmSymbol;
                            break;
                        case CameraEnumType.Immersive:
                            symbol = _cameraSymbolModel.ImmersiveAlarmSymbol;
                            break;
                        case CameraEnumType.Ptz:
                            symbol = _cameraSymbolModel.PtzAlarmSymbol;
                            break;
                        case CameraEnumType.Unknown:
                            symbol = _cameraSymbolModel.UnknownAlarmSymbol;
                            break;
                    }
                }
            }
            else if (IsLocked)
            {
                symbol = _cameraSymbolModel.PtzLockedSymbol;
            }

            return symbol;
        }

        /// <summary>
        /// Unknown type, or any parsed value outside the three named types, falls back to
        /// UnknownSymbol.
        /// </summary>
        private Symbol GetDefaultSymbol()
        {
            Symbol defaultSymbol = _cameraSymbolModel.UnknownSymbol;
            switch (CameraType)
            {
                case CameraEnumType.Fixed:
                    defaultSymbol = _cameraSymbolModel.FixedSymbol;
                    break;
                case CameraEnumType.Ptz:
                    defaultSymbol = _cameraSymbolModel.PtzSymbol;
                    break;
                case CameraEnumType.Immersive:
                    defaultSymbol = _cameraSymbolModel.ImmersiveSymbol;
                    break;
            }

            return defaultSymbol;
        }
    }
}
