// Stand-in for the video server's client SDK (Dranetia.Serenity): the API version of the system last logged in to.
namespace Dranetia.Serenity.Transport
{
    using System;

    public static class SerCoreSupportedVersion
    {
        /// <summary>Set by each login to the version the system serves; null before any login.</summary>
        public static Version SerenityVersion { get; set; }

        public static bool IsSerenityVersionFourOrGreater() => SerenityVersion != null && SerenityVersion.Major >= 4;
    }
}
