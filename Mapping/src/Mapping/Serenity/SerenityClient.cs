using Mapping.Util;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Mapping.Serenity
{
	/// <summary>
	/// Every request carries the token as an auth_token cookie. Failures are logged and turned into
	/// status values or null instead of being thrown.
	/// </summary>
	public class SerenityClient
	{
		#region Fields
		private string _baseUri;
		private string _authToken;
		internal string IP;
		internal int Port;
		private string Scheme;
		private System.Net.Http.HttpClient CachedClient;

		/// <summary>
		/// Raised on each 403 with the remaining count. The count starts at 2, drops by one per 403
		/// and is never reset here.
		/// </summary>
		public delegate void HTTP_403_ForbiddenEventHandler(int countDown_403);
		public event HTTP_403_ForbiddenEventHandler http_403_Forbidden;
		#endregion

		#region Constructor

		/// <summary>
		/// Creates an instance of a Client to communicate with Serenity API. Sets up ServicePointManager class.
		/// </summary>
		/// <param name="baseUri">The URI to the Serenity API Server.</param>
		/// <param name="authToken">The users token to authenticate with the server.</param>
		public SerenityClient(string baseUri, string authToken)
		{
			_baseUri = baseUri;
			_authToken = authToken;

			var uri = new UriBuilder(baseUri);
			IP = uri.Host;
			Port = uri.Port;

			// These ServicePointManager settings are process-wide, so each new client resets them
			// for all connections in the process.
			ServicePointManager.DefaultConnectionLimit = 100;
			ServicePointManager.UseNagleAlgorithm = true;
			ServicePointManager.Expect100Continue = true;
			ServicePointManager.CheckCertificateRevocationList = true;
			ServicePointManager.MaxServicePointIdleTime = 5000;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Specialized method to create a cached client for communication with server.
		/// Its important to have a constantly create client for usuable physical inter-connections.
		/// <see cref="https://docs.microsoft.com/en-us/dotnet/api/system.net.http.httpclient#remarks"/>
		/// </summary>
		private void CreateCachedClient()
		{
			CachedClient = new System.Net.Http.HttpClient();
			var baseUri = new Uri(_baseUri);
			IP = baseUri.Host;
			Port = baseUri.Port;
			Scheme = baseUri.Scheme;
			CachedClient.BaseAddress = baseUri;

			// Uses the same lock as SetUpAcceptHeader, because both change the shared default
			// headers.
			lock (_headerAccessLockObject)
			{
				CachedClient.DefaultRequestHeaders.Add("Cookie", "auth_token=" + _authToken);
			}
		}

		private object _headerAccessLockObject = new object();
		private int _countDown_403 = 2;

		private static T CreateStatusResult<T>(string status)
		{
			if (typeof(T) == typeof(Tuple<byte[], string, string>))
				return (T)(object)new Tuple<byte[], string, string>(null, null, status);
			if (typeof(T) == typeof(Tuple<byte[], string>))
				return (T)(object)new Tuple<byte[], string>(null, status);
			T result = (T)Activator.CreateInstance(typeof(T));
			result.GetType().GetProperty("httpStatusCode").SetValue(result, status, null);
			return result;
		}

		/// <summary>
		/// Handles GETting a resource from Server. Should handle getting any serenity resource json as well as binary data with contentType
		/// Deserializes a returned JSON string into a desired type or converts a Tuple into a full SerenityResource.
		/// </summary>
		/// <typeparam name="T">Resource type to convert to.</typeparam>
		/// <param name="link">The URI or URL to the Resource</param>
		/// <param name="acceptHeader">The desired accept type for the GET e.g. 'application/vnd.dranetia.resource'</param>
		/// <returns>Awaitable Task with a returned generic type if successful, or null</returns>
		public async Task<T> GetSerenityResource<T>(string link, string acceptHeader = null)
		{
			#region if newClient

			// T must be one of the two byte tuples, or have a parameterless constructor and a
			// string httpStatusCode property.
			HttpWebResponse webResponse = null;
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
            webRequest.Method = "GET";
			webRequest.Accept = acceptHeader;
			webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/36.0.1985.125 Safari/537.36";
			webRequest.Credentials = CredentialCache.DefaultCredentials;
            SetUpAuthHeaders(webRequest);
			try
			{
				webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
				// Binary result as (data, content type, status); the status is "200" on this path.
				if (typeof(T) == typeof(Tuple<byte[], string, string>))
				{
					using (var stream = webResponse.GetResponseStream())
					{
						string contentType = webResponse.ContentType;
						byte[] data = null;
						using (var memstream = new MemoryStream())
						{
							await stream.CopyToAsync(memstream);
							data = memstream.ToArray();
						}
						// ChangeType returns the tuple unchanged, since its type already equals T.
						return (T)Convert.ChangeType(new Tuple<byte[], string, string>(data, contentType, "200"), typeof(T));
					}
				}
				// Two-item form: (data, status), with no content type.
				if (typeof(T) == typeof(Tuple<byte[], string>))
				{
					using (var stream = webResponse.GetResponseStream())
					{
						byte[] data = null;
						using (var memstream = new MemoryStream())
						{
							await stream.CopyToAsync(memstream);
							data = memstream.ToArray();
						}
						return (T)Convert.ChangeType(new Tuple<byte[], string>(data, "200"), typeof(T));
					}
				}

				using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
				{
					string responseString = reader.ReadToEnd();
					// Prefixes are stripped and link names lose their underscore (set_lock becomes
					// setlock) before deserialising. Up to 30000000 JSON characters are accepted.
					string cleanString = responseString
						.Replace("/dranetia/rel/", "")
						.Replace("set_lock", "setlock")
						.Replace("set_image", "setimage")
						.Replace("set_heob", "setheob");
					//Return Strongly typed deserialized object
					T link_event = new System.Web.Script.Serialization.JavaScriptSerializer() { MaxJsonLength = 30000000 }.Deserialize<T>(cleanString);
					// The status is stamped after deserialising, so callers can test
					// httpStatusCode for "200".
					link_event.GetType().GetProperty("httpStatusCode").SetValue(link_event, "200", null);
					return link_event;
				}
			}
			catch (WebException we)
			{
				Logger.Log("Caught web exception in get resource.", we);
				// Only a protocol error carries an HTTP status; timeouts and connection failures
				// fall through to "404".
				if (we.Status == WebExceptionStatus.ProtocolError)
				{
					var resp = we.Response as HttpWebResponse;
					if (resp != null)
					{
						if (resp.StatusCode == HttpStatusCode.Forbidden)
						{
							// Each 403 lowers the shared countdown before the event is raised.
							_countDown_403--;
							if (http_403_Forbidden != null)
							{
								http_403_Forbidden(_countDown_403);
							}
						}
						return CreateStatusResult<T>(((int)resp.StatusCode).ToString());
					}
				}
				// Any failure without an HTTP response is reported as "404", the same as a missing
				// resource.
				return CreateStatusResult<T>("404");
			}
			catch (Exception e)
			{
				// Other exceptions, including deserialisation errors, also map to "404".
				Logger.Log(string.Format("Caught genereic exception in get resource.\rLink: {0}", link), e);
				return CreateStatusResult<T>("404");
			}
			finally
			{
				if (webResponse != null)
				{
					webResponse.Dispose();
				}
			}
			#endregion
		}
		/// <summary>
		/// Sends a file's bytes as the PUT body. Empty arguments throw; transfer failures are
		/// logged and not rethrown.
		/// </summary>
		public async Task PutSerenityResource(string uri, string contentType, string fileName)
		{
			if (string.IsNullOrWhiteSpace(uri) || (string.IsNullOrWhiteSpace(contentType)) || (string.IsNullOrWhiteSpace(fileName)))
			{
				throw new ArgumentException("Invalid string. Must be non null and non empty.");
			}
			WebClient wc = new WebClient();
			wc.Headers.Set("Content-Type", contentType);
			SetUpAuthHeaders(wc);
			try
			{
				await wc.UploadFileTaskAsync(uri, "PUT", fileName);
			}
			catch (WebException we)
			{
				Logger.Log("Web exception thrown when PUTting resource", we);
			}
			catch (Exception e)
			{
				Logger.Log("Genereic exception thrown when PUTting resource", e);
			}
			finally
			{
				if (wc != null)
				{
					wc.Dispose();
				}
			}
		}
		/// <summary>
		/// Returns null on any failure, including HTTP error statuses. A non-null response is left
		/// open for the caller to dispose.
		/// </summary>
		public async Task<HttpWebResponse> PatchSerenityResource<T>(string link, T resource)
		{
			HttpWebResponse webResponse = null;
			//Prepare body of HttpRequest
			var js = new System.Web.Script.Serialization.JavaScriptSerializer();
			var json = js.Serialize(resource);

			//Prepare the HttpRequest
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
			webRequest.Method = "PATCH";
			// Must be the UTF-8 byte count, not the string length, because StreamWriter writes
			// UTF-8: "é" is 1 char but 2 bytes.
			webRequest.ContentLength = Encoding.UTF8.GetByteCount(json);
			webRequest.ContentType = "application/vnd.dranetia.patch+json";
			webRequest.Accept = APIVersion.contentType;
			webRequest.Timeout = 15000; //15 seconds before timeout
			// No proxy lookup; the request goes straight to the server.
			webRequest.Proxy = null;
			// The service point is shared per host, so this idle time applies to other requests to
			// the same host as well.
			webRequest.ServicePoint.MaxIdleTime = 15000; //15 seconds till goes idle
			SetUpAuthHeaders(webRequest);
			try
			{
				Stream requestStream = await webRequest.GetRequestStreamAsync();
				// Disposing the writer closes the request stream. This must happen before the
				// response is requested.
				using (StreamWriter writer = new StreamWriter(requestStream))
				{
					writer.Write(json);
				}
				webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			}
			catch (WebException we)
			{
				Logger.Log("Caught web exception in patch resource.", we);
			}
			catch (Exception e)
			{
				Logger.Log("Caught genereic exception in patch resource", e);
			}
			return webResponse;
		}
		/// <summary>
		/// Sends JSON that is already serialised. No timeout is set here, so the HttpWebRequest
		/// default of 100 seconds applies. The request stream is obtained synchronously.
		/// </summary>
		public async Task<HttpWebResponse> PatchSerenityResourceFromJson(string link, string json)
		{
			HttpWebResponse webResponse = null;
			//Prepare the HttpRequest
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
			webRequest.Method = "PATCH";
			webRequest.ContentType = "application/vnd.dranetia.patch+json";
			webRequest.Accept = APIVersion.contentType;
			SetUpAuthHeaders(webRequest);
			try
			{
				using (StreamWriter writer = new StreamWriter(webRequest.GetRequestStream()))
				{
					writer.Write(json);
				}
				webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			}
			catch (WebException we)
			{
				Logger.Log("Caught web exception in patch resource from json.", we);
			}
			catch (Exception e)
			{
				Logger.Log("Caught genereic exception in patch resource from json", e);
			}
			return webResponse;
		}
		/// <summary>
		/// Returns the response already closed, so only its status and headers can be read. Returns
		/// null on failure.
		/// </summary>
		public async Task<HttpWebResponse> PostSerenityResource<T>(string link, T resource)
		{
			HttpWebResponse response = null;
			try
			{
				//Prepare body of HttpRequest
				var js = new System.Web.Script.Serialization.JavaScriptSerializer();
				var json = js.Serialize(resource);

				//Prepare the HttpRequest
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
				webRequest.Method = "POST";
				webRequest.ContentLength = Encoding.UTF8.GetByteCount(json);
				webRequest.ContentType = "application/vnd.dranetia.resource+json";
				webRequest.Accept = APIVersion.contentType;
				webRequest.Timeout = 15000; //15 seconds before timeout
				webRequest.Proxy = null;
				webRequest.ServicePoint.MaxIdleTime = 15000; //15 seconds till goes idle
				SetUpAuthHeaders(webRequest);

				Stream requestStream = await webRequest.GetRequestStreamAsync();
				using (StreamWriter writer = new StreamWriter(requestStream))
				{
					writer.Write(json);
				}

				response = (HttpWebResponse)await webRequest.GetResponseAsync();
				response.Close();
				Logger.Log("Resource Added" + link);
			}
			catch (WebException we)
			{
				Logger.Log("Web exception thrown when POSTing resource", we);
			}
			catch (Exception e)
			{
				Logger.Log("Generic exception thrown when POSTing resource", e);
			}
			return response;
		}
		/// <summary>
		/// POST without a body; returns null on failure.
		/// </summary>
		public async Task<HttpWebResponse> PostSerenityResource(string link)
		{
			HttpWebResponse webResponse = null;
			//Prepare the HttpRequest
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
			webRequest.Method = "POST";
			webRequest.Accept = APIVersion.contentSerenityResponseType;
			webRequest.Timeout = 15000; //15 seconds before timeout
			webRequest.Proxy = null;
			webRequest.ServicePoint.MaxIdleTime = 15000; //15 seconds till goes idle
			SetUpAuthHeaders(webRequest);

			try
			{
				webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			}
			catch (WebException we)
			{
				Logger.Log("Caught web exception in post resource.", we);
			}
			catch (Exception e)
			{
				Logger.Log("Caught genereic exception in post resource", e);
			}

			return webResponse;
		}
		/// <summary>
		/// Returns null on failure, including 404 and other HTTP error statuses.
		/// </summary>
		public async Task<HttpWebResponse> DeleteSerenityResource(string link)
		{
			HttpWebResponse webResponse = null;
			HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(link);
			webRequest.Method = "DELETE";
			webRequest.Accept = APIVersion.contentType;
			webRequest.Timeout = 15000; //15 seconds till timeout
			webRequest.Proxy = null;
			webRequest.ServicePoint.MaxIdleTime = 15000; //15 seconds till goes idle
			SetUpAuthHeaders(webRequest);

			try
			{
				webResponse = (HttpWebResponse)await webRequest.GetResponseAsync();
			}
			catch (WebException we)
			{
				Logger.Log("Caught web exception in delete resource.", we);
			}
			catch (Exception e)
			{
				Logger.Log("Caught genereic exception in delete resource", e);
			}

			return webResponse;
		}
		/// <summary>
		/// Sets up the Http Accept Headers based on the desired respose type.
		/// Logic is in place to make sure we are not overflowing with multiple headers
		/// </summary>
		/// <param name="responseType">The response type. I.e. JSON or Image</param>
		private void SetUpAcceptHeader(ResponseType responseType)
		{
			// Needs CreateCachedClient to have run first, because it changes CachedClient.
			string contentType = null;
			switch (responseType)
			{
				case ResponseType.JSON:
					contentType = "application/vnd.dranetia.resource+json";
					break;
				case ResponseType.IMAGE:
					contentType = "image/*";
					break;
				case ResponseType.MULTI_IMAGE:
					contentType = "multipart/mixed";
					break;
				case ResponseType.BINARY:
					contentType = "";
					break;
				default:
					break;
			}
			// The old Accept is removed first so repeated calls never stack values; BINARY leaves
			// no Accept header at all.
			lock (_headerAccessLockObject)
			{
				CachedClient.DefaultRequestHeaders.Remove("Accept");
				if (!string.IsNullOrWhiteSpace(contentType))
					CachedClient.DefaultRequestHeaders.Add("Accept", contentType);
			}
		}
		/// <summary>
		/// Sets up authentication headers based off of instance
		/// authentication token.
		/// </summary>
		private void SetUpAuthHeaders(HttpWebRequest webRequest)
		{
			// The token is read when the request is prepared, so UpdateTocken only affects
			// requests built afterwards.
			webRequest.Headers.Add("Cookie", string.Format("auth_token={0}", _authToken));
		}
		private void SetUpAuthHeaders(WebClient wc)
		{
			wc.Headers.Add("Cookie", string.Format("auth_token={0}", _authToken));
		}

		#endregion
		#region Internal Methods
		/// <summary>
		/// Updates the authentication token for the client.
		/// Should only be called by the AuthenticationCoordinator.
		/// </summary>
		/// <param name="newAuthenticationTocken">The new authentication token.</param>
		internal void UpdateTocken(string newAuthenticationTocken)
		{
			_authToken = newAuthenticationTocken;
		}

		#endregion
	}
}
