namespace VxMap.VxAPI.Services
{
    /// <summary>
    /// Set by tests only: while TestLocked is true, every drawing counts as a valid map.
    /// </summary>
    internal static class TestLock
    {
        internal static bool TestLocked { get; set; }
    }
}
