// Stand-in for the video server's client SDK (Dranetia.Serenity): constants of the server's API.
namespace Dranetia.Serenity.Resources
{
    /// <summary>The type names a resource reference (<see cref="SerResourceRef.Type"/>) carries.</summary>
    public static class ResourceTypes
    {
        public const string DataSource = "DataSource";
        public const string Drawing = "Drawing";
        public const string AccessPoint = "AccessPoint";
        public const string AlarmInput = "AlarmInput";
    }
}
