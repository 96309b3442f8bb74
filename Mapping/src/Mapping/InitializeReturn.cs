/*
 * Initialization outcomes: OK is zero and the failure codes follow it.
 */
namespace Mapping
{
    public enum InitializeReturn
    {
        OK = 0,
        UnableToLocateImagePath,
        NoAccess,
        NoMaps,
        NoMapFile,
        NoDWG,
        ConnectivityError
    }
}
