using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static class SituationTypeExtensions
    {
        /// <summary>The display text of a situation type ("SituationType_{type}" resource); the type itself when it has none.</summary>
        public static string SituationTypeToDescription(this string situationType)
        {
            if (string.IsNullOrEmpty(situationType)) return situationType;
            var key = "SituationType_" + situationType.Replace('/', '_').Replace('-', '_').Replace('.', '_');
            return PhoenixStrings.ResourceManager.GetString(key, PhoenixStrings.Culture) ?? situationType;
        }
    }
}
