// Stand-in for the video server's client SDK (Dranetia.Serenity): the SDK's settings an application sets at start.
namespace Dranetia.Serenity.Utils
{
    public static class SerenityApplicationSettings
    {
        public static bool ShouldListenForApplicationEvents { get; private set; }

        public static bool ShouldListenForWindowsEvents { get; private set; }

        public static bool ShouldUsePreviousDatabaseForEmbeddedLocalDatabaseEngine { get; private set; }

        public static void Initialize(bool shouldListenForApplicationEvents, bool shouldListenForWindowsEvents,
            bool shouldUsePreviousDatabaseForEmbeddedLocalDatabaseEngine = false)
        {
            ShouldListenForApplicationEvents = shouldListenForApplicationEvents;
            ShouldListenForWindowsEvents = shouldListenForWindowsEvents;
            ShouldUsePreviousDatabaseForEmbeddedLocalDatabaseEngine = shouldUsePreviousDatabaseForEmbeddedLocalDatabaseEngine;
        }
    }
}
