using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WPG_ExtensionMethods
{
    /// <summary>Lays out JSON text that an event's properties carry, for the copied details.</summary>
    public static class JsonFormatter
    {
        public static bool IsJson(string text)
        {
            var trimmed = text?.Trim() ?? string.Empty;
            if (!(trimmed.StartsWith("{") && trimmed.EndsWith("}")) && !(trimmed.StartsWith("[") && trimmed.EndsWith("]")))
            {
                return false;
            }

            try
            {
                JToken.Parse(trimmed);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        public static string FormatJson(string json) => JToken.Parse(json).ToString(Formatting.Indented);
    }
}
