/*
 * Declares response kinds and shared static API state: two content-type strings and a version
 * number.
 */
using System.Security.Cryptography.X509Certificates;

namespace Mapping.Serenity
{
	public enum ResponseType
	{
		IMAGE,
		JSON,
		MULTI_IMAGE,
		BINARY
	}
	public static class APIVersion
	{
		public static string contentType = string.Empty;
		public static string contentSerenityResponseType = string.Empty;
		public static double sysVersion = 0;
	}
}
