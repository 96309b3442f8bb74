// Stand-in for the video server's client SDK (Dranetia.Serenity): the switch between the SDK's layout JSON schemas.
// The stand-in validates no layout JSON; it keeps the switch the client sets.
namespace Dranetia.Serenity.JsonValidators
{
    public static class JsonSchemaHelper
    {
        /// <summary>Whether layouts are checked against the test schema (custom test layouts) instead of the released one.</summary>
        public static bool IS_TEST_SCHEMA_ACTIVE;
    }
}
