/*
 * Builds an ArcGIS Runtime unique-value renderer that picks a map symbol for each feature by
 * comparing one attribute with a list of string values, covering cameras, doors, reader doors,
 * gates and alarm inputs. Three symbol models supply every symbol. The constructor stores them,
 * sets a fallback symbol and sets a per-feature rotation read from an "angle" attribute. Callers
 * then name the attribute with SetCameraTypeField and register value-to-symbol pairs through the
 * fluent Add methods. Each Add method goes through AddUniqueValue and returns the same instance,
 * so one object is configured in place across the whole chain.
 */
using Esri.ArcGISRuntime.Symbology;
using EsriImpl.Models;

namespace EsriImpl.Renderers
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly, and outside code
    /// receives it only as the Renderer base type. It adds no matching logic of its own. Lookup is
    /// inherited from UniqueValueRenderer, and this class only fills FieldNames, UniqueValues,
    /// DefaultSymbol and the rotation settings.
    /// </summary>
    class CameraSymbolRenderer : UniqueValueRenderer
    {
     /// <summary>
     /// Source of all camera symbols, including the fallback FixedSymbol and the Invisible symbol
     /// used for the no-access entry. It is read by the constructor, by SetDefaultSymbol and by the
     /// camera Add methods.
     /// </summary>
     private readonly CameraSymbolModel _cameraSymbolModel;
        /// <summary>
        /// Source of the door, reader-door and gate symbols, both plain and red-border variants; it
        /// is read only inside the access-point Add methods.
        /// </summary>
        private readonly AccessPointSymbolModel _accessPointSymbolModel;
        /// <summary>
        /// Source of the alarm-input symbols for the plain, fire and unknown kinds, each in active,
        /// inactive and offline states, with and without a red border.
        /// </summary>
        private readonly AlarmInputSymbolModel _alarmInputSymbolModel;

        /// <summary>
        /// The models are stored without null checks. A null camera model fails at once when
        /// FixedSymbol is read below; a null access-point or alarm-input model fails only when one
        /// of its Add methods is called.
        /// </summary>
        public CameraSymbolRenderer(CameraSymbolModel cameraSymbolModel,
            AccessPointSymbolModel accessPointSymbolModel,
            AlarmInputSymbolModel alarmInputSymbolModel)
        {
            _cameraSymbolModel = cameraSymbolModel;
            _accessPointSymbolModel = accessPointSymbolModel;
            _alarmInputSymbolModel = alarmInputSymbolModel;

            // Features whose attribute value matches no registered entry fall back to this symbol,
            // so they are still drawn as a fixed camera.
            DefaultSymbol = _cameraSymbolModel.FixedSymbol;

            // Arithmetic rotation measures angles counterclockwise from east. Geographic would
            // read the same stored angles as clockwise from north and turn every symbol
            // differently.
            RotationType = RotationType.Arithmetic;
            // Produces the expression "[angle]", so each feature's symbol is rotated by the value
            // of its own attribute named angle. For example, a feature with angle 90 is turned a
            // quarter turn counterclockwise under the arithmetic rotation set above.
            RotationExpression = string.Format("[{0}]", "angle");
        }

        /// <summary>
        /// Names the single attribute whose value is compared with every registered entry. Each
        /// UniqueValue added later carries exactly one value, which lines up with this one field.
        /// </summary>
        public CameraSymbolRenderer SetCameraTypeField(string cameraTypeField)
        {
            // Clearing first means a repeated call replaces the field instead of appending a
            // second one, so the field count stays at one to match the single value each entry
            // holds.
            FieldNames.Clear();
            FieldNames.Add(cameraTypeField);

            // Returning this lets the factory chain the field choice straight into the Add calls.
            return this;
        }

        /* camera
         */

        public CameraSymbolRenderer AddPtzValue(string value)
        {
            // Each camera Add method pairs the caller's string with one fixed property of the
            // camera model. The string is the attribute value to match and is passed through
            // unchanged, so an empty or repeated string is still appended as its own entry. For
            // example, AddPtzValue("PTZ") makes features whose field holds PTZ draw with
            // PtzSymbol.
            return AddUniqueValue(value, _cameraSymbolModel.PtzSymbol);
        }

        public CameraSymbolRenderer AddPtzAlarmValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.PtzAlarmSymbol);
        }

        public CameraSymbolRenderer AddPtzLockedValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.PtzLockedSymbol);
        }

        public CameraSymbolRenderer AddPtzAlarmLockedValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.PtzAlarmLockedSymbol);
        }

        public CameraSymbolRenderer AddPtzOfflineValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.PtzOfflineSymbol);
        }

        public CameraSymbolRenderer AddFixedValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.FixedSymbol);
        }

        public CameraSymbolRenderer AddFixedAlarmValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.FixedAlarmSymbol);
        }

        public CameraSymbolRenderer AddFixedOfflineValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.FixedOfflineSymbol);
        }

        public CameraSymbolRenderer AddImmersiveValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.ImmersiveSymbol);
        }

        public CameraSymbolRenderer AddImmersiveAlarmValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.ImmersiveAlarmSymbol);
        }

        public CameraSymbolRenderer AddImmersiveOfflineValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.ImmersiveOfflineSymbol);
        }

        public CameraSymbolRenderer AddUnknownValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.UnknownSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.UnknownAlarmSymbol);
        }

        public CameraSymbolRenderer AddDrawingValue(string value)
        {
            return AddUniqueValue(value, _cameraSymbolModel.DrawingSymbol);
        }

        public CameraSymbolRenderer AddNoAccessValue(string value)
        {
            // The no-access entry uses the camera model's Invisible symbol. Features with this
            // value therefore match an entry and take that symbol instead of falling through to
            // the fixed-camera default.
            return AddUniqueValue(value, _cameraSymbolModel.Invisible);
        }

        /* door
         */

        public CameraSymbolRenderer AddDoorLockedValue(string value)
        {
            // Door entries draw from the access-point model. Each of the nine states (locked,
            // offline, open, unknown, unlocked, closed, fault, propped, forced) has a plain method
            // here and a red-border method below, 18 methods in all.
            return AddUniqueValue(value, _accessPointSymbolModel.DoorLockedSymbol);
        }

        public CameraSymbolRenderer AddDoorOfflineValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorOfflineSymbol);
        }

        public CameraSymbolRenderer AddDoorOpenValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorOpenSymbol);
        }

        public CameraSymbolRenderer AddDoorUnknownValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorUnknownSymbol);
        }

        public CameraSymbolRenderer AddDoorUnlockedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorUnlockedSymbol);
        }

        public CameraSymbolRenderer AddDoorClosedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorClosedSymbol);
        }

        public CameraSymbolRenderer AddDoorFaultValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorFaultSymbol);
        }

        public CameraSymbolRenderer AddDoorProppedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorProppedSymbol);
        }

        public CameraSymbolRenderer AddDoorForcedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorForcedSymbol);
        }

        public CameraSymbolRenderer AddDoorLockedRedBorderValue(string value)
        {
            // Red-border variants are registered under their own attribute values. A feature moves
            // between plain and red-border symbols only when its attribute value changes, not
            // through any flag on this renderer.
            return AddUniqueValue(value, _accessPointSymbolModel.DoorLockedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorOfflineRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorOfflineRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorOpenRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorOpenRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorUnknownRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorUnknownRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorUnlockedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorUnlockedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorClosedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorClosedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorFaultRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorFaultRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorProppedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorProppedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddDoorForcedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.DoorForcedRedBorderSymbol);
        }

        /* reader door
         */

        public CameraSymbolRenderer AddReaderDoorLockedValue(string value)
        {
            // Reader-door entries mirror the door set state for state, nine plain and nine
            // red-border, using the ReaderDoor symbols of the same access-point model.
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorLockedSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorOfflineValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorOfflineSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorOpenValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorOpenSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorUnknownValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorUnknownSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorUnlockedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorUnlockedSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorClosedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorClosedSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorFaultValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorFaultSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorProppedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorProppedSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorForcedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorForcedSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorLockedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorLockedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorOfflineRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorOfflineRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorOpenRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorOpenRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorUnknownRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorUnknownRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorUnlockedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorUnlockedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorClosedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorClosedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorFaultRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorFaultRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorProppedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorProppedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddReaderDoorForcedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.ReaderDoorForcedRedBorderSymbol);
        }

        /* gate
         */

        public CameraSymbolRenderer AddGateLockedValue(string value)
        {
            // Gate entries follow the same eighteen-method pattern as doors, again backed by the
            // access-point model.
            return AddUniqueValue(value, _accessPointSymbolModel.GateLockedSymbol);
        }

        public CameraSymbolRenderer AddGateOfflineValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateOfflineSymbol);
        }

        public CameraSymbolRenderer AddGateOpenValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateOpenSymbol);
        }

        public CameraSymbolRenderer AddGateUnknownValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateUnknownSymbol);
        }

        public CameraSymbolRenderer AddGateUnlockedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateUnlockedSymbol);
        }

        public CameraSymbolRenderer AddGateClosedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateClosedSymbol);
        }

        public CameraSymbolRenderer AddGateFaultValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateFaultSymbol);
        }

        public CameraSymbolRenderer AddGateProppedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateProppedSymbol);
        }

        public CameraSymbolRenderer AddGateForcedValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateForcedSymbol);
        }

        public CameraSymbolRenderer AddGateLockedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateLockedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateOfflineRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateOfflineRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateOpenRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateOpenRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateUnknownRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateUnknownRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateUnlockedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateUnlockedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateClosedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateClosedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateFaultRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateFaultRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateProppedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateProppedRedBorderSymbol);
        }

        public CameraSymbolRenderer AddGateForcedRedBorderValue(string value)
        {
            return AddUniqueValue(value, _accessPointSymbolModel.GateForcedRedBorderSymbol);
        }

        /* alarm input
         */

        public CameraSymbolRenderer AddAlarmInputActiveValue(string value)
        {
            // Alarm-input entries come from the third model: plain, fire and unknown inputs, each
            // active, inactive and offline, plus red-border versions of all nine, 18 methods in
            // all.
            return AddUniqueValue(value, _alarmInputSymbolModel.AlarmInputActiveSymbol);
        }

        public CameraSymbolRenderer AddAlarmInputInactiveValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.AlarmInputInactiveSymbol);
        }

        public CameraSymbolRenderer AddAlarmInputOfflineValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.AlarmInputOfflineSymbol);
        }

        public CameraSymbolRenderer AddFireAlarmInputActiveValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.FireAlarmInputActiveSymbol);
        }

        public CameraSymbolRenderer AddFireAlarmInputInactiveValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.FireAlarmInputInactiveSymbol);
        }

        public CameraSymbolRenderer AddFireAlarmInputOfflineValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.FireAlarmInputOfflineSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmInputActiveValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.UnknownAlarmInputActiveSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmInputInactiveValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.UnknownAlarmInputInactiveSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmInputOfflineValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.UnknownAlarmInputOfflineSymbol);
        }

        public CameraSymbolRenderer AddAlarmInputActiveRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.AlarmInputActiveRedBorderSymbol);
        }

        public CameraSymbolRenderer AddAlarmInputInactiveRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.AlarmInputInactiveRedBorderSymbol);
        }

        public CameraSymbolRenderer AddAlarmInputOfflineRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.AlarmInputOfflineRedBorderSymbol);
        }

        public CameraSymbolRenderer AddFireAlarmInputActiveRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.FireAlarmInputActiveRedBorderSymbol);
        }

        public CameraSymbolRenderer AddFireAlarmInputInactiveRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.FireAlarmInputInactiveRedBorderSymbol);
        }

        public CameraSymbolRenderer AddFireAlarmInputOfflineRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.FireAlarmInputOfflineRedBorderSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmInputActiveRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.UnknownAlarmInputActiveRedBorderSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmInputInactiveRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.UnknownAlarmInputInactiveRedBorderSymbol);
        }

        public CameraSymbolRenderer AddUnknownAlarmInputOfflineRedBorderValue(string value)
        {
            return AddUniqueValue(value, _alarmInputSymbolModel.UnknownAlarmInputOfflineRedBorderSymbol);
        }

        /* private methods
         */

        private CameraSymbolRenderer AddUniqueValue(string value, Symbol symbol)
        {
            // Label and description are set to empty strings, so only the symbol and the match
            // value are filled. Entries are appended in call order, and no check against values
            // already in UniqueValues is made here.
            UniqueValues.Add(new UniqueValue(string.Empty, string.Empty, symbol, value));
            // Returning the same instance is what makes every public Add method chainable.
            return this;
        }

        /* public methods
         */

        public CameraSymbolRenderer SetDefaultSymbol()
        {
            // Assigns the same fallback the constructor sets, so a chain can put the fixed-camera
            // default back after DefaultSymbol was changed on this instance.
            DefaultSymbol = _cameraSymbolModel.FixedSymbol;
            return this;
        }
    }
}
