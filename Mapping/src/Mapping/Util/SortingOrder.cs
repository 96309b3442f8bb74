using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mapping.Serenity;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping.Util
{
	/// <summary>
	/// Singleton; PluginOCCHostSerenity must be set before UpdateDrawingsOrders is called.
	/// </summary>
	public class SortingOrder
	{
		private SortingOrder() { }
		public string AuthToken = string.Empty;
		private string BaseUri = string.Empty;
		public IOCCHostSerenity PluginOCCHostSerenity { get; set; }
		private SerenityClient serClient;
		private SystemAPI SystemCache;
		private static SortingOrder instance = new SortingOrder();
		public static SortingOrder Instance
		{
			get { return instance; }
		}
		/// <summary>
		/// Token and base URI are read from the host on every call, and a new client is built each
		/// time. Returns null when the drawings collection cannot be fetched or the new order is not
		/// saved.
		/// </summary>
		public async Task<DrawingCollectionAPI> UpdateDrawingsOrders(List<string> orderList)
		{
			AuthToken = PluginOCCHostSerenity.GetAuthToken();
			BaseUri = PluginOCCHostSerenity.GetBaseURI();
			serClient = new SerenityClient(BaseUri, AuthToken);
			SystemCache = await GetSystemAsync();
			// The drawings link from the system resource is appended directly to the base URI.
			string uri = string.Format("{0}{1}", BaseUri, SystemCache._links.drawings);
			DrawingCollectionAPI drawingCollection = await serClient.GetSerenityResource<DrawingCollectionAPI>(uri, APIVersion.contentSerenityResponseType);
			if (!drawingCollection.httpStatusCode.Equals("200"))
			{
				return null;
			}
			//Set order
			drawingCollection.index = orderList;
			// A patch the server rejects or fails gives no response, and null is returned as for a
			// failed read.
			using (var patchResponse = await serClient.PatchSerenityResource(uri, drawingCollection))
			{
				if (patchResponse == null)
				{
					return null;
				}
			}

			return drawingCollection; // Return Updated order
		}

		private async Task<SystemAPI> GetSystemAsync()
		{
			var uri = string.Format("{0}/system", BaseUri);
			return await serClient.GetSerenityResource<SystemAPI>(uri, APIVersion.contentSerenityResponseType);
		}

	}
}
