using System;

namespace Dranetia.Phoenix.Common.Extensions
{
    public static partial class EnumExtensions
    {
        /// <summary>The value as the user reads it: its localized text or description, else its name.</summary>
        public static string GetUserFriendlyName(this Enum value) => value?.GetLocalizedDescription() ?? value?.ToString();
    }
}
