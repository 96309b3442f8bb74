// The video server's REST resources as 027's SerenityClient (de)serializes them (JavaScriptSerializer: the JSON
// field names are the property names).
using System.Collections.Generic;

namespace Mapping.Serenity
{
	public class DrawingAPI : APIModelBase
	{
	}

	public class MarkerAPI : APIModelBase
	{
	}

	public class SystemAPI : APIModelBase
	{
	}

	public class SerMappingUserPreferences : APIModelBase
	{
	}

	public class DataInterfaceAPI : APIModelBase
	{
	}

	public class UserAPI : APIModelBase
	{
	}

	public class P_Camera_Tag : APIModelBase
	{
	}

	public class Member : APIModelBase
	{
	}

	public class DeviceAPI : APIModelBase
	{
	}

	public class DataStorageInfo : APIModelBase
	{
	}

	public class DataStorage : APIModelBase
	{
	}

	public class DataSourceUserInfo : APIModelBase
	{
	}

	public class DataSourceAPI : APIModelBase
	{
	}

	public class DataObjectAPI : APIModelBase
	{
	}

	public class SerPatchDataObjectRequest : APIModelBase
	{
	}

	public class SerNewDataObjectRequest : APIModelBase
	{
	}

	public class P_TagDetails : APIModelBase
	{
	}

	public class P_Tag : APIModelBase
	{
	}

	public class ResourceRef : APIModelBase
	{
	}

	public class ResourceLockAPI : APIModelBase
	{
	}

	public class UserInfo : APIModelBase
	{
	}

	public class UpdateMarker : APIModelBase
	{
	}

	public class NewMarkerApi : APIModelBase
	{
	}

	public class NewDrawingApi : APIModelBase
	{
	}

	public class PTZControllerAPI : APIModelBase
	{
	}

	public class DrawingCollectionAPI : APICollectionModelBase
	{
	}

	public class DataObjectsAPI : APICollectionModelBase
	{
	}

	public class DataSourceCollectionAPI : APICollectionModelBase
	{
	}

	public class MarkerCollectionAPI : APICollectionModelBase
	{
	}

	public class DataSourceAPILink : APILinkBase
	{
	}
}
