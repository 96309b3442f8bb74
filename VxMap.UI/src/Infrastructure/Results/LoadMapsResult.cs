namespace VxMap.UI.Infrastructure.Results
{
    /// <summary>
    /// Outcome of loading maps; NoMaps is distinct from Error so an empty list is not reported as a
    /// failure.
    /// </summary>
    public enum LoadMapsResult
    {
        NotSupported,
        NoMaps,
        Error,
        Success,

        // The names the main view model gives the results that show the no-maps dialog.
        Failed = Error,
        Locked = NotSupported,
        NoPermission = NoMaps
    }
}
