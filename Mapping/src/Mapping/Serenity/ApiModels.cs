// The video server's REST resources as 027's SerenityClient (de)serializes them (JavaScriptSerializer: the JSON
// field names are the property names); members are the ones the plug-in reads and writes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mapping.Serenity
{
	public class CollectionHeader
	{
		public int total_items { get; set; }
		public APICollectionLink _links { get; set; }
	}

	public class SystemAPILinks : APILinkBase
	{
		public string drawings { get; set; }
		public string data_sources { get; set; }
		public string tags { get; set; }
		public string user { get; set; }
		public string event_wss { get; set; }
	}

	public class SystemAPI : APIModelBase
	{
		public string name { get; set; }
		public SystemAPILinks _links { get; set; }
	}

	public class UserAPILinks : APILinkBase
	{
		public string data_objects { get; set; }
	}

	public class UserAPI : APIModelBase
	{
		public string name { get; set; }
		public string domain { get; set; }
		public UserAPILinks _links { get; set; }
	}

	public class DrawingAPILinks : APILinkBase
	{
		public string delete { get; set; }
		public string image { get; set; }
		public string heob { get; set; }
		public string markers { get; set; }
		public string setimage { get; set; }
		public string setheob { get; set; }
		public string setlock { get; set; }
		public string @lock { get; set; }
	}

	/// <summary>
	/// A drawing is the same drawing in every read of the list: the map list (AvailableMaps) finds and removes the
	/// one the floor list, read later, holds.
	/// </summary>
	public class DrawingAPI : APIModelBase, System.ComponentModel.INotifyPropertyChanged
	{
		private string _name;

		/// <summary>The map lists show the name, so a rename shows at once.</summary>
		public string name { get => _name; set { _name = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(name))); } }
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		public bool gaming_enabled { get; set; }
		/// <summary>
		/// The drawing's own file where LoadDrawing keeps it, in the temp folder under the drawing's id: a drawing whose DWG
		/// is kept there (an added DWG map read before its heob link), or with heob data or without an image (as the start-up
		/// check reads it), is a DWG (LoadDrawing also keeps a DWG's png rendering beside it), else its image (LoadDrawing
		/// saves a png or a jpg, and removes the png when it saves a jpg).
		/// </summary>
		public string sourceFilePath => System.IO.File.Exists(System.IO.Path.GetTempPath() + id + ".dwg") || _links?.heob != null || _links?.image == null
			? System.IO.Path.GetTempPath() + id + ".dwg"
			: new[] { ".png", ".jpg" }.Select(extension => System.IO.Path.GetTempPath() + id + extension).FirstOrDefault(System.IO.File.Exists);
		public string _last_modified { get; set; }
		public DrawingAPILinks _links { get; set; }

		public override bool Equals(object obj) => obj is DrawingAPI other && other.id == id;

		public override int GetHashCode() => id?.GetHashCode() ?? 0;
	}

	public class DrawingCollectionLinks : APILinkBase
	{
		public string add_drawing { get; set; }
	}

	public class DrawingCollectionEmbedded
	{
		public List<DrawingAPI> drawings { get; set; }
		public List<MarkerAPI> markers { get; set; }
	}

	public class DrawingCollectionAPI : APICollectionModelBase
	{
		public List<DrawingAPI> drawings { get; set; }
		public List<string> index { get; set; }
		public DrawingCollectionLinks _links { get; set; }
		public DrawingCollectionEmbedded _embedded { get; set; }

		/// <summary>The embedded markers of one drawing (those under its markers link), as they were when this collection
		/// was read.</summary>
		public List<MarkerAPI> ConvertMarkerResultTo_Legacy_MarkerAPI(string drawingId)
		{
			var link = _embedded?.drawings?.FirstOrDefault(d => d.id == drawingId)?._links?.markers;
			return _embedded?.markers?.Where(m => link != null && m._links?.self?.StartsWith(link + "/") == true).ToList() ?? new List<MarkerAPI>();
		}
	}

	public class ResourceRef
	{
		public string id { get; set; }
		public string type { get; set; }
	}

	public class MarkerAPILinks : APILinkBase
	{
		public string delete { get; set; }
	}

	public class MarkerAPI : APIModelBase
	{
		public string name { get; set; }
		public double x { get; set; }
		public double y { get; set; }
		public double direction { get; set; }
		public ResourceRef resource_ref { get; set; }
		public MarkerAPILinks _links { get; set; }
	}

	public class MarkerCollectionLinks : APILinkBase
	{
		public string add_marker { get; set; }
	}

	public class MarkerCollectionAPI : APICollectionModelBase
	{
		public CollectionHeader collection_header { get; set; }
		public List<MarkerAPI> markers { get; set; }
		public MarkerCollectionLinks _links { get; set; }
	}

	public class NewMarkerApi
	{
		public string name { get; set; }
		public double x { get; set; }
		public double y { get; set; }
		public double direction { get; set; }
		public ResourceRef resource_ref { get; set; }
	}

	public class UpdateMarker
	{
		public double x { get; set; }
		public double y { get; set; }
		public double direction { get; set; }
	}

	public class NewDrawingApi
	{
		public string name { get; set; }

		public NewDrawingApi(string name)
		{
			this.name = name;
		}
	}

	public class DataSourceAPILink : APILinkBase
	{
		public string member { get; set; }
		public string data_storages { get; set; }
		public string multiview { get; set; }
		public string ptz_controller { get; set; }
		public string snapshot { get; set; }
	}

	public class DeviceAPI : APIModelBase
	{
		public string model { get; set; }
	}

	public class DataSourceEmbedded
	{
		public DeviceAPI device { get; set; }
	}

	public class DataSourceAPI : APIModelBase
	{
		public string name { get; set; }
		public int number { get; set; }
		public string ip { get; set; }
		public string state { get; set; }
		public bool recording { get; set; }
		public string type { get; set; }
		public List<DataInterfaceAPI> data_interfaces { get; set; }
		public DataSourceAPILink _links { get; set; }
		public DataSourceEmbedded _embedded { get; set; }
	}

	public class DataSourceCollectionAPI : APICollectionModelBase
	{
		public CollectionHeader collection_header { get; set; }
		public List<DataSourceAPI> data_sources { get; set; }
	}

	public class DataInterfaceAPI : APIModelBase
	{
		public string protocol { get; set; }
	}

	public class DataStorage : APIModelBase
	{
		public string name { get; set; }
	}

	public class DataStorageInfo : APICollectionModelBase
	{
		public List<DataStorage> data_storages { get; set; }
	}

	public class UserInfo
	{
		public string name { get; set; }
	}

	public class DataSourceUserInfo : APICollectionModelBase
	{
		public List<UserInfo> user_info { get; set; }
	}

	public class Member : APIModelBase
	{
		public string name { get; set; }
	}

	public class PTZControllerAPI : APIModelBase
	{
		public bool? locked { get; set; }
	}

	public class P_TagDetails : APIModelBase
	{
		public string name { get; set; }
	}

	public class P_ResourceRefs
	{
		public List<ResourceRef> value { get; set; }
	}

	public class P_TagEmbedded
	{
		public P_ResourceRefs resourcerefs { get; set; }
	}

	public class P_Tag : APIModelBase
	{
		public string name { get; set; }
		public P_TagEmbedded _embedded { get; set; }
	}

	public class P_Camera_Tag : APICollectionModelBase
	{
		public CollectionHeader collection_header { get; set; }
		public List<P_Tag> tags { get; set; }
	}

	public class DataObjectAPILinks : APILinkBase
	{
		public string delete { get; set; }
	}

	public class DataObjectAPI : APIModelBase
	{
		public string data { get; set; }
		public DataObjectAPILinks _links { get; set; }
	}

	public class DataObjectsAPI : APICollectionModelBase
	{
		public List<DataObjectAPI> data_objects { get; set; }
		public Dictionary<string, string> _links { get; set; }
	}

	public class SerNewDataObjectRequest
	{
		public string data { get; set; }
	}

	public class SerPatchDataObjectRequest
	{
		public string data { get; set; }
	}

	public class ResourceLockLinks : APILinkBase
	{
		public string delete { get; set; }
	}

	public class ResourceLockAPI : APIModelBase
	{
		public string owner { get; set; }
		public bool locked { get; set; }
		public ResourceLockLinks _links { get; set; }
	}

	/// <summary>The plug-in's user preferences, kept as the data of a VMS data object.</summary>
	public class SerMappingUserPreferences : ICloneable
	{
		public bool RecenterCameraOnMapOnAlarm { get; set; }
		public bool RecenterCameraOnMapOnAlarmIsEnabled { get; set; } = true;
		public bool AllowSwitchingMapsOnRecenter { get; set; }
		public bool AllowSwitchingMapsOnRecenterIsEnabled { get; set; } = true;
		public bool PromptBeforeSwitchingMapsOnRecenter { get; set; }
		public bool PromptBeforeSwitchingMapsOnRecenterIsEnabled { get; set; } = true;
		private bool loadLastUsedMapOnLaunch = true, loadSpecificMapOnLaunch, promptForMapToLoadOnLaunch;

		// The three launch choices are one choice: setting one clears the other two, so the last one set (by the
		// preference radios, or read last from the saved JSON) is the one launch takes.
		public bool LoadLastUsedMapOnLaunch { get => loadLastUsedMapOnLaunch; set => SetLaunchChoice(ref loadLastUsedMapOnLaunch, value); }
		public bool LoadSpecificMapOnLaunch { get => loadSpecificMapOnLaunch; set => SetLaunchChoice(ref loadSpecificMapOnLaunch, value); }
		public bool PromptForMapToLoadOnLaunch { get => promptForMapToLoadOnLaunch; set => SetLaunchChoice(ref promptForMapToLoadOnLaunch, value); }
		public string LastUsedMapId { get; set; }
		public string SpecificMapId { get; set; }

		public object Clone() => MemberwiseClone();

		// The plug-in compares the edited preferences with the saved ones by value (save only a change, ask before
		// leaving edit mode with one).
		public override bool Equals(object obj) =>
			obj is SerMappingUserPreferences other && GetType().GetProperties().All(p => Equals(p.GetValue(this), p.GetValue(other)));

		public override int GetHashCode() => (LastUsedMapId ?? string.Empty).GetHashCode();

		private void SetLaunchChoice(ref bool choice, bool value)
		{
			if (value)
				loadLastUsedMapOnLaunch = loadSpecificMapOnLaunch = promptForMapToLoadOnLaunch = false;
			choice = value;
		}
	}
}
