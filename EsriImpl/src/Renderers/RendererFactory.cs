/*
 * Creates the renderers that draw the map graphics, building a new renderer object on each call.
 * The marker renderer is a CameraSymbolRenderer configured in one fluent chain. It matches on the
 * MARKERICON attribute, falls back to the fixed-camera symbol and maps 87 icon-name values to
 * symbols for cameras, doors, reader doors, gates and alarm inputs. The three symbol models behind
 * those symbols are static. Every factory instance, and every marker renderer it creates,
 * therefore holds references to the same three model objects.
 */
using DataTypes;
using Esri.ArcGISRuntime.Symbology;
using EsriImpl.Models;

namespace EsriImpl.Renderers
{
    /* This class is responsible for creating the various renderers
     * used to draw the graphics.
     */

    public class RendererFactory
    {
        /// <summary>
        /// Static and created once for the type, so all marker renderers, and every caller of the
        /// CameraSymbolModel property, refer to this one camera model object.
        /// </summary>
        private static readonly CameraSymbolModel cameraSymbolModel =
            new CameraSymbolModel();

        /// <summary>
        /// Instance accessor over the static field, internal so only this assembly can reach it.
        /// Every factory instance returns the same object.
        /// </summary>
        internal CameraSymbolModel CameraSymbolModel => cameraSymbolModel;

        /// <summary>
        /// Shared like the camera model; it supplies all door, reader-door and gate symbols for
        /// every marker renderer.
        /// </summary>
        private static readonly AccessPointSymbolModel accessPointSymbolModel =
            new AccessPointSymbolModel();

        /// <summary>
        /// Shared alarm-input model, passed to each new CameraSymbolRenderer alongside the other
        /// two models.
        /// </summary>
        private static readonly AlarmInputSymbolModel alarmInputSymbolModel =
            new AlarmInputSymbolModel();

        /* public methods
         */

        public Renderer CreateCadRenderer()
        {
            // Returns a new CadRenderer on each call; none of the static symbol models is passed
            // to it.
            return new CadRenderer();
        }

        /// <summary>
        /// Returned as the base Renderer type, so callers see only the library renderer surface.
        /// The CameraSymbolRenderer Add methods remain callable only inside this assembly, where
        /// that class is visible.
        /// </summary>
        public Renderer CreateMarkerRenderer()
        {
            // MARKERICON is set as the single match field first, then each Add call appends one
            // entry, 87 in all, using every Add method of CameraSymbolRenderer once. Six camera
            // values are literal strings ("PTZ", "FIXED", "IMMERSIVE", "Unknown", "DRAWING",
            // "No-Access"), and the rest come from the DataTypes icon-name constants. For example,
            // a feature whose MARKERICON is "DRAWING" is drawn with DrawingSymbol, rotated by its
            // angle attribute. A feature holding a string absent from this list gets FixedSymbol,
            // set here by SetDefaultSymbol.
            return new CameraSymbolRenderer(cameraSymbolModel,
                    accessPointSymbolModel,
                    alarmInputSymbolModel)
                .SetCameraTypeField("MARKERICON")
                .SetDefaultSymbol()
                .AddPtzValue("PTZ")
                .AddPtzAlarmValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_PTZ_ALARMED)
                .AddPtzLockedValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_PTZ_LOCKED)
                .AddPtzAlarmLockedValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_PTZ_ALARMED_LOCKED)
                .AddPtzOfflineValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_PTZ_OFFLINE)
                .AddFixedValue("FIXED")
                .AddFixedAlarmValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_FIXED_ALARMED)
                .AddFixedOfflineValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_FIXED_OFFLINE)
                .AddImmersiveValue("IMMERSIVE")
                .AddImmersiveAlarmValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_IMMERSIVE_ALARMED)
                .AddImmersiveOfflineValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_IMMERSIVE_OFFLINE)
                .AddUnknownValue("Unknown")
                .AddUnknownAlarmValue(DataTypes.Constants.CameraIconNames.CAMERA_TYPE_UNKNOWN_ALARMED)
                .AddDrawingValue("DRAWING")
                .AddNoAccessValue("No-Access")
                .AddDoorLockedValue(DataTypes.Constants.DoorIconNames.DOOR_LOCKED)
                .AddDoorOfflineValue(DataTypes.Constants.DoorIconNames.DOOR_OFFLINE)
                .AddDoorOpenValue(DataTypes.Constants.DoorIconNames.DOOR_OPEN)
                .AddDoorUnknownValue(DataTypes.Constants.DoorIconNames.DOOR_UNKNOWN)
                .AddDoorUnlockedValue(DataTypes.Constants.DoorIconNames.DOOR_UNLOCKED)
                .AddDoorClosedValue(DataTypes.Constants.DoorIconNames.DOOR_CLOSED)
                .AddDoorFaultValue(DataTypes.Constants.DoorIconNames.DOOR_FAULT)
                .AddDoorProppedValue(DataTypes.Constants.DoorIconNames.DOOR_PROPPED)
                .AddDoorForcedValue(DataTypes.Constants.DoorIconNames.DOOR_FORCED)
                .AddDoorLockedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_LOCKED_RED_BORDER)
                .AddDoorOfflineRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_OFFLINE_RED_BORDER)
                .AddDoorOpenRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_OPEN_RED_BORDER)
                .AddDoorUnknownRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_UNKNOWN_RED_BORDER)
                .AddDoorUnlockedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_UNLOCKED_RED_BORDER)
                .AddDoorClosedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_CLOSED_RED_BORDER)
                .AddDoorFaultRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_FAULT_RED_BORDER)
                .AddDoorProppedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_PROPPED_RED_BORDER)
                .AddDoorForcedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_FORCED_RED_BORDER)
                .AddReaderDoorLockedValue(DataTypes.Constants.DoorIconNames.DOOR_READER_LOCKED)
                .AddReaderDoorOfflineValue(DataTypes.Constants.DoorIconNames.DOOR_READER_OFFLINE)
                .AddReaderDoorOpenValue(DataTypes.Constants.DoorIconNames.DOOR_READER_OPEN)
                .AddReaderDoorUnknownValue(DataTypes.Constants.DoorIconNames.DOOR_READER_UNKNOWN)
                .AddReaderDoorUnlockedValue(DataTypes.Constants.DoorIconNames.DOOR_READER_UNLOCKED)
                .AddReaderDoorClosedValue(DataTypes.Constants.DoorIconNames.DOOR_READER_CLOSED)
                .AddReaderDoorFaultValue(DataTypes.Constants.DoorIconNames.DOOR_READER_FAULT)
                .AddReaderDoorProppedValue(DataTypes.Constants.DoorIconNames.DOOR_READER_PROPPED)
                .AddReaderDoorForcedValue(DataTypes.Constants.DoorIconNames.DOOR_READER_FORCED)
                .AddReaderDoorLockedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_LOCKED_RED_BORDER)
                .AddReaderDoorOfflineRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_OFFLINE_RED_BORDER)
                .AddReaderDoorOpenRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_OPEN_RED_BORDER)
                .AddReaderDoorUnknownRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_UNKNOWN_RED_BORDER)
                .AddReaderDoorUnlockedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_UNLOCKED_RED_BORDER)
                .AddReaderDoorClosedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_CLOSED_RED_BORDER)
                .AddReaderDoorFaultRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_FAULT_RED_BORDER)
                .AddReaderDoorProppedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_PROPPED_RED_BORDER)
                .AddReaderDoorForcedRedBorderValue(DataTypes.Constants.DoorIconNames.DOOR_READER_FORCED_RED_BORDER)
                .AddGateLockedValue(DataTypes.Constants.DoorIconNames.GATE_LOCKED)
                .AddGateOfflineValue(DataTypes.Constants.DoorIconNames.GATE_OFFLINE)
                .AddGateOpenValue(DataTypes.Constants.DoorIconNames.GATE_OPEN)
                .AddGateUnknownValue(DataTypes.Constants.DoorIconNames.GATE_UNKNOWN)
                .AddGateUnlockedValue(DataTypes.Constants.DoorIconNames.GATE_UNLOCKED)
                .AddGateClosedValue(DataTypes.Constants.DoorIconNames.GATE_CLOSED)
                .AddGateFaultValue(DataTypes.Constants.DoorIconNames.GATE_FAULT)
                .AddGateProppedValue(DataTypes.Constants.DoorIconNames.GATE_PROPPED)
                .AddGateForcedValue(DataTypes.Constants.DoorIconNames.GATE_FORCED)
                .AddGateLockedRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_LOCKED_RED_BORDER)
                .AddGateOfflineRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_OFFLINE_RED_BORDER)
                .AddGateOpenRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_OPEN_RED_BORDER)
                .AddGateUnknownRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_UNKNOWN_RED_BORDER)
                .AddGateUnlockedRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_UNLOCKED_RED_BORDER)
                .AddGateClosedRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_CLOSED_RED_BORDER)
                .AddGateFaultRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_FAULT_RED_BORDER)
                .AddGateProppedRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_PROPPED_RED_BORDER)
                .AddGateForcedRedBorderValue(DataTypes.Constants.DoorIconNames.GATE_FORCED_RED_BORDER)
                .AddAlarmInputActiveValue(DataTypes.Constants.AlarmInputIconNames.ALARM_INPUT_ACTIVE)
                .AddAlarmInputInactiveValue(DataTypes.Constants.AlarmInputIconNames.ALARM_INPUT_INACTIVE)
                .AddAlarmInputOfflineValue(DataTypes.Constants.AlarmInputIconNames.ALARM_INPUT_OFFLINE)
                .AddAlarmInputActiveRedBorderValue(DataTypes.Constants.AlarmInputIconNames.ALARM_INPUT_ACTIVE_RED_BORDER)
                .AddAlarmInputInactiveRedBorderValue(DataTypes.Constants.AlarmInputIconNames.ALARM_INPUT_INACTIVE_RED_BORDER)
                .AddAlarmInputOfflineRedBorderValue(DataTypes.Constants.AlarmInputIconNames.ALARM_INPUT_OFFLINE_RED_BORDER)
                .AddFireAlarmInputActiveValue(DataTypes.Constants.AlarmInputIconNames.FIRE_ALARM_INPUT_ACTIVE)
                .AddFireAlarmInputInactiveValue(DataTypes.Constants.AlarmInputIconNames.FIRE_ALARM_INPUT_INACTIVE)
                .AddFireAlarmInputOfflineValue(DataTypes.Constants.AlarmInputIconNames.FIRE_ALARM_INPUT_OFFLINE)
                .AddFireAlarmInputActiveRedBorderValue(DataTypes.Constants.AlarmInputIconNames.FIRE_ALARM_INPUT_ACTIVE_RED_BORDER)
                .AddFireAlarmInputInactiveRedBorderValue(DataTypes.Constants.AlarmInputIconNames.FIRE_ALARM_INPUT_INACTIVE_RED_BORDER)
                .AddFireAlarmInputOfflineRedBorderValue(DataTypes.Constants.AlarmInputIconNames.FIRE_ALARM_INPUT_OFFLINE_RED_BORDER)
                .AddUnknownAlarmInputActiveValue(DataTypes.Constants.AlarmInputIconNames.UNKNOWN_ALARM_INPUT_ACTIVE)
                .AddUnknownAlarmInputInactiveValue(DataTypes.Constants.AlarmInputIconNames.UNKNOWN_ALARM_INPUT_INACTIVE)
                .AddUnknownAlarmInputOfflineValue(DataTypes.Constants.AlarmInputIconNames.UNKNOWN_ALARM_INPUT_OFFLINE)
                .AddUnknownAlarmInputActiveRedBorderValue(DataTypes.Constants.AlarmInputIconNames.UNKNOWN_ALARM_INPUT_ACTIVE_RED_BORDER)
                .AddUnknownAlarmInputInactiveRedBorderValue(DataTypes.Constants.AlarmInputIconNames.UNKNOWN_ALARM_INPUT_INACTIVE_RED_BORDER)
                .AddUnknownAlarmInputOfflineRedBorderValue(DataTypes.Constants.AlarmInputIconNames.UNKNOWN_ALARM_INPUT_OFFLINE_RED_BORDER);
        }
    }
}
