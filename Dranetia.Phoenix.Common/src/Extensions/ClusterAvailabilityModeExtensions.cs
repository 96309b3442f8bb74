using System;
using CommonMode = Dranetia.Phoenix.Common.Model.ClusterAvailabilityMode;
using SerenityMode = Dranetia.Serenity.Enums.ClusterAvailabilityMode;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>
    /// Converts a cluster's availability mode between the server's enum and the toolbox's, member by member name.
    /// </summary>
    public static class ClusterAvailabilityModeExtensions
    {
        /// <summary>The toolbox's mode; a mode the toolbox doesn't know, or none, is Invalid.</summary>
        public static CommonMode ToCommon(this SerenityMode? mode)
        {
            return mode.HasValue && Enum.TryParse(mode.Value.ToString(), out CommonMode result) ? result : CommonMode.Invalid;
        }

        /// <summary>The server's mode; a mode the server doesn't know is Invalid.</summary>
        public static SerenityMode ToSerenity(this CommonMode mode)
        {
            return Enum.TryParse(mode.ToString(), out SerenityMode result) ? result : SerenityMode.Invalid;
        }
    }
}
