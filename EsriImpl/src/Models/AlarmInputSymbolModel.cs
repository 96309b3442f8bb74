/*
 * Builds eighteen picture marker symbols for alarm inputs: three input kinds (plain, fire,
 * unknown) in three states (active, inactive, offline), each in a plain and a red-border style.
 * Every bitmap is converted when the model is constructed and is registered with the base class,
 * so SetSymbolSize resizes all eighteen together.
 */
using Esri.ArcGISRuntime.Symbology;
using EsriImpl.Resources;

namespace EsriImpl.Models
{
	public class AlarmInputSymbolModel : FeatureSymbolModel
	{
		/// <summary>
		/// Each assignment goes through InitializeSymbol so the symbol joins the base list; a
		/// property assigned any other way would be skipped by SetSymbolSize.
		/// </summary>
		public AlarmInputSymbolModel()
		{
		    AlarmInputActiveSymbol = InitializeSymbol(Images.alarm_input_active);
		    AlarmInputInactiveSymbol = InitializeSymbol(Images.alarm_input_inactive);
		    AlarmInputOfflineSymbol = InitializeSymbol(Images.alarm_input_offline);
		    FireAlarmInputActiveSymbol = InitializeSymbol(Images.fire_alarm_input_active);
		    FireAlarmInputInactiveSymbol = InitializeSymbol(Images.fire_alarm_input_inactive);
		    FireAlarmInputOfflineSymbol = InitializeSymbol(Images.fire_alarm_input_offline);
		    UnknownAlarmInputActiveSymbol = InitializeSymbol(Images.unknown_alarm_input_active);
		    UnknownAlarmInputInactiveSymbol = InitializeSymbol(Images.unknown_alarm_input_inactive);
		    UnknownAlarmInputOfflineSymbol = InitializeSymbol(Images.unknown_alarm_input_offline);
		    // The red-border half mirrors the plain half above in the same kind and state order,
		    // and each symbol comes from its own image resource rather than from the plain symbol.
		    AlarmInputActiveRedBorderSymbol = InitializeSymbol(Images.alarm_input_active_red_border);
		    AlarmInputInactiveRedBorderSymbol = InitializeSymbol(Images.alarm_input_inactive_red_border);
		    AlarmInputOfflineRedBorderSymbol = InitializeSymbol(Images.alarm_input_offline_red_border);
		    FireAlarmInputActiveRedBorderSymbol = InitializeSymbol(Images.fire_alarm_input_active_red_border);
		    FireAlarmInputInactiveRedBorderSymbol = InitializeSymbol(Images.fire_alarm_input_inactive_red_border);
		    FireAlarmInputOfflineRedBorderSymbol = InitializeSymbol(Images.fire_alarm_input_offline_red_border);
		    UnknownAlarmInputActiveRedBorderSymbol = InitializeSymbol(Images.unknown_alarm_input_active_red_border);
		    UnknownAlarmInputInactiveRedBorderSymbol = InitializeSymbol(Images.unknown_alarm_input_inactive_red_border);
		    UnknownAlarmInputOfflineRedBorderSymbol = InitializeSymbol(Images.unknown_alarm_input_offline_red_border);
		}

	    /// <summary>
	    /// Get-only properties, set once in the constructor; each returns the same shared instance
	    /// every time it is read, so resizing affects every use of it.
	    /// </summary>
	    public PictureMarkerSymbol AlarmInputActiveSymbol { get; }
	    public PictureMarkerSymbol AlarmInputInactiveSymbol { get; }
	    public PictureMarkerSymbol AlarmInputOfflineSymbol { get; }
	    public PictureMarkerSymbol FireAlarmInputActiveSymbol { get; }
	    public PictureMarkerSymbol FireAlarmInputInactiveSymbol { get; }
	    public PictureMarkerSymbol FireAlarmInputOfflineSymbol { get; }
	    public PictureMarkerSymbol UnknownAlarmInputActiveSymbol { get; } 
	    public PictureMarkerSymbol UnknownAlarmInputInactiveSymbol { get; }
	    public PictureMarkerSymbol UnknownAlarmInputOfflineSymbol { get; }
	    /// <summary>
	    /// Red-border variants, paired by name with the plain properties above.
	    /// </summary>
	    public PictureMarkerSymbol AlarmInputActiveRedBorderSymbol { get; }
	    public PictureMarkerSymbol AlarmInputInactiveRedBorderSymbol { get; }
	    public PictureMarkerSymbol AlarmInputOfflineRedBorderSymbol { get; }
	    public PictureMarkerSymbol FireAlarmInputActiveRedBorderSymbol { get; }
	    public PictureMarkerSymbol FireAlarmInputInactiveRedBorderSymbol { get; }
	    public PictureMarkerSymbol FireAlarmInputOfflineRedBorderSymbol { get; }
	    public PictureMarkerSymbol UnknownAlarmInputActiveRedBorderSymbol { get; }
	    public PictureMarkerSymbol UnknownAlarmInputInactiveRedBorderSymbol { get; }
	    public PictureMarkerSymbol UnknownAlarmInputOfflineRedBorderSymbol { get; }
	}
}
