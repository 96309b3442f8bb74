/*
 * Builds a fixed set of picture marker symbols for access points, one for each mix of three kinds
 * (door, reader door, gate), nine states (locked, offline, open, unknown, unlocked, closed, fault,
 * propped, forced) and two styles (plain and red border), 54 in all. Each symbol is made from an
 * embedded bitmap when the model is constructed and is registered with the base class, so one
 * SetSymbolSize call resizes every one of them. The properties are get-only, so a caller can read
 * a symbol but never replace it, and nothing in this class picks which symbol fits a given access
 * point.
 */
using Esri.ArcGISRuntime.Symbology;
using EsriImpl.Resources;

namespace EsriImpl.Models
{
	public class AccessPointSymbolModel : FeatureSymbolModel
	{
		/// <summary>
		/// All 54 bitmaps are converted and wrapped here, so creating an instance does that work up
		/// front. The base constructor has already created the Symbols list by the time this body
		/// runs, and InitializeSymbol relies on that list.
		/// </summary>
		public AccessPointSymbolModel()
		{
		    // Every property must be assigned through InitializeSymbol rather than by constructing
		    // a PictureMarkerSymbol directly, otherwise the symbol never joins the base list and
		    // keeps its own size when SetSymbolSize is called.
		    DoorLockedSymbol = InitializeSymbol(Images.door_locked);
		    DoorOfflineSymbol = InitializeSymbol(Images.door_offline);
		    DoorOpenSymbol = InitializeSymbol(Images.door_open);
		    DoorUnknownSymbol = InitializeSymbol(Images.door_unknown);
		    DoorUnlockedSymbol = InitializeSymbol(Images.door_unlocked);
		    DoorClosedSymbol = InitializeSymbol(Images.door_closed);
		    DoorFaultSymbol = InitializeSymbol(Images.door_fault);
		    DoorProppedSymbol = InitializeSymbol(Images.door_propped);
		    DoorForcedSymbol = InitializeSymbol(Images.door_forced);
		    // Red-border variants follow the same nine states in the same order as the plain ones
		    // above, each loaded from its own image resource rather than drawn onto the plain
		    // symbol.
		    DoorLockedRedBorderSymbol = InitializeSymbol(Images.door_locked_red_border);
		    DoorOfflineRedBorderSymbol = InitializeSymbol(Images.door_offline_red_border);
		    DoorOpenRedBorderSymbol = InitializeSymbol(Images.door_open_red_border);
		    DoorUnknownRedBorderSymbol = InitializeSymbol(Images.door_unknown_red_border);
		    DoorUnlockedRedBorderSymbol = InitializeSymbol(Images.door_unlocked_red_border);
		    DoorClosedRedBorderSymbol = InitializeSymbol(Images.door_closed_red_border);
		    DoorFaultRedBorderSymbol = InitializeSymbol(Images.door_fault_red_border);
		    DoorProppedRedBorderSymbol = InitializeSymbol(Images.door_propped_red_border);
		    DoorForcedRedBorderSymbol = InitializeSymbol(Images.door_forced_red_border);

		    // Reader-door symbols repeat the door pattern, nine plain then nine red-border, using
		    // the door_reader_ images.
		    ReaderDoorLockedSymbol = InitializeSymbol(Images.door_reader_locked);
		    ReaderDoorOfflineSymbol = InitializeSymbol(Images.door_reader_offline);
		    ReaderDoorOpenSymbol = InitializeSymbol(Images.door_reader_open);
		    ReaderDoorUnknownSymbol = InitializeSymbol(Images.door_reader_unknown);
		    ReaderDoorUnlockedSymbol = InitializeSymbol(Images.door_reader_unlocked);
		    ReaderDoorClosedSymbol = InitializeSymbol(Images.door_reader_closed);
		    ReaderDoorFaultSymbol = InitializeSymbol(Images.door_reader_fault);
		    ReaderDoorProppedSymbol = InitializeSymbol(Images.door_reader_propped);
		    ReaderDoorForcedSymbol = InitializeSymbol(Images.door_reader_forced);
		    ReaderDoorLockedRedBorderSymbol = InitializeSymbol(Images.door_reader_locked_red_border);
		    ReaderDoorOfflineRedBorderSymbol = InitializeSymbol(Images.door_reader_offline_red_border);
		    ReaderDoorOpenRedBorderSymbol = InitializeSymbol(Images.door_reader_open_red_border);
		    ReaderDoorUnknownRedBorderSymbol = InitializeSymbol(Images.door_reader_unknown_red_border);
		    ReaderDoorUnlockedRedBorderSymbol = InitializeSymbol(Images.door_reader_unlocked_red_border);
		    ReaderDoorClosedRedBorderSymbol = InitializeSymbol(Images.door_reader_closed_red_border);
		    ReaderDoorFaultRedBorderSymbol = InitializeSymbol(Images.door_reader_fault_red_border);
		    ReaderDoorProppedRedBorderSymbol = InitializeSymbol(Images.door_reader_propped_red_border);
		    ReaderDoorForcedRedBorderSymbol = InitializeSymbol(Images.door_reader_forced_red_border);

		    // Gate symbols repeat the same eighteen-entry pattern with the gate_ images; a new
		    // state needs a line in each of the three groups and a matching property below.
		    GateLockedSymbol = InitializeSymbol(Images.gate_locked);
		    GateOfflineSymbol = InitializeSymbol(Images.gate_offline);
		    GateOpenSymbol = InitializeSymbol(Images.gate_open);
		    GateUnknownSymbol = InitializeSymbol(Images.gate_unknown);
		    GateUnlockedSymbol = InitializeSymbol(Images.gate_unlocked);
		    GateClosedSymbol = InitializeSymbol(Images.gate_closed);
		    GateFaultSymbol = InitializeSymbol(Images.gate_fault);
		    GateProppedSymbol = InitializeSymbol(Images.gate_propped);
		    GateForcedSymbol = InitializeSymbol(Images.gate_forced);
		    GateLockedRedBorderSymbol = InitializeSymbol(Images.gate_locked_red_border);
		    GateOfflineRedBorderSymbol = InitializeSymbol(Images.gate_offline_red_border);
		    GateOpenRedBorderSymbol = InitializeSymbol(Images.gate_open_red_border);
		    GateUnknownRedBorderSymbol = InitializeSymbol(Images.gate_unknown_red_border);
		    GateUnlockedRedBorderSymbol = InitializeSymbol(Images.gate_unlocked_red_border);
		    GateClosedRedBorderSymbol = InitializeSymbol(Images.gate_closed_red_border);
		    GateFaultRedBorderSymbol = InitializeSymbol(Images.gate_fault_red_border);
		    GateProppedRedBorderSymbol = InitializeSymbol(Images.gate_propped_red_border);
		    GateForcedRedBorderSymbol = InitializeSymbol(Images.gate_forced_red_border);
        }

		// Doors
	    public PictureMarkerSymbol DoorLockedSymbol { get; }
	    public PictureMarkerSymbol DoorOfflineSymbol { get; }
	    public PictureMarkerSymbol DoorOpenSymbol { get; }
	    public PictureMarkerSymbol DoorUnknownSymbol { get; }
	    public PictureMarkerSymbol DoorUnlockedSymbol { get; }
	    public PictureMarkerSymbol DoorClosedSymbol { get; }
	    public PictureMarkerSymbol DoorFaultSymbol { get; }
	    public PictureMarkerSymbol DoorProppedSymbol { get; }
	    public PictureMarkerSymbol DoorForcedSymbol { get; }
	    /// <summary>
	    /// From here the door properties hold the red-border variants, in the same state order as
	    /// the plain ones; each is set once in the constructor and then returns the same instance
	    /// for the object's lifetime.
	    /// </summary>
	    public PictureMarkerSymbol DoorLockedRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorOfflineRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorOpenRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorUnknownRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorUnlockedRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorClosedRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorFaultRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorProppedRedBorderSymbol { get; }
	    public PictureMarkerSymbol DoorForcedRedBorderSymbol { get; }
        
		
		// Reader Doors
	    public PictureMarkerSymbol ReaderDoorLockedSymbol { get; }
	    /// <summary>
	    /// Reader-door properties use the same layout as the doors: nine plain states, then their
	    /// red-border twins.
	    /// </summary>
	    public PictureMarkerSymbol ReaderDoorOfflineSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorOpenSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorUnknownSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorUnlockedSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorClosedSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorFaultSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorProppedSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorForcedSymbol { get; }
	    /// <summary>
	    /// Red-border reader-door variants; their order matches the constructor assignments, but
	    /// nothing reads them by position, so the order carries no meaning.
	    /// </summary>
	    public PictureMarkerSymbol ReaderDoorLockedRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorOfflineRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorOpenRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorUnknownRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorUnlockedRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorClosedRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorFaultRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorProppedRedBorderSymbol { get; }
	    public PictureMarkerSymbol ReaderDoorForcedRedBorderSymbol { get; }


		// Gates
	    public PictureMarkerSymbol GateLockedSymbol { get; }
	    public PictureMarkerSymbol GateOfflineSymbol { get; }
	    public PictureMarkerSymbol GateOpenSymbol { get; }
	    public PictureMarkerSymbol GateUnknownSymbol { get; }
	    public PictureMarkerSymbol GateUnlockedSymbol { get; }
	    public PictureMarkerSymbol GateClosedSymbol { get; }
	    public PictureMarkerSymbol GateFaultSymbol { get; }
	    public PictureMarkerSymbol GateProppedSymbol { get; }
	    public PictureMarkerSymbol GateForcedSymbol { get; }
	    /// <summary>
	    /// Red-border gate variants complete the set of 54; because each is one shared instance, a
	    /// size change through SetSymbolSize shows on every feature that uses it.
	    /// </summary>
	    public PictureMarkerSymbol GateLockedRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateOfflineRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateOpenRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateUnknownRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateUnlockedRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateClosedRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateFaultRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateProppedRedBorderSymbol { get; }
	    public PictureMarkerSymbol GateForcedRedBorderSymbol { get; }
	}
}
