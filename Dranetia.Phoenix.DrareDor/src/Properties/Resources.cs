using System.IO;

namespace Dranetia.Phoenix.DrareDor.Properties
{
    /// <summary>
    /// The app's binary resources. ArcGisProTemplate is the ArcGIS Pro project (.aprx, a zip archive) that the DWG
    /// import hands to ArcGIS Pro's Python; the one shipped here is an empty archive in which ArcGIS Pro makes its maps.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] ArcGisProTemplate => Read("ArcGisProTemplate.aprx");

        private static byte[] Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name))
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
