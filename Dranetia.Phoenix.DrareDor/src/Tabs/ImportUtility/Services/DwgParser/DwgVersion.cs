/*
 * Lists known DWG format versions; zero, the default value, is Unknown.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.DwgParser
{
    internal enum DwgVersion
    {
        Unknown = 0,
        V2000 = 1,
        V2004 = 2,
        V2007 = 3,
        V2010 = 4,
        V2013 = 5,
        V2018 = 6
    }
}
