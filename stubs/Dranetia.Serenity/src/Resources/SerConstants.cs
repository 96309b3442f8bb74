// Stand-in for the video server's client SDK (Dranetia.Serenity): constants of the server's API.
namespace Dranetia.Serenity.Resources
{
    using System;

    public static class SerConstants
    {
        /// <summary>The query key of a sort order.</summary>
        public const string SORT = "sort";

        public static readonly Version SERENITY_VERSION_51 = new Version(5, 1);
        public static readonly Version SERENITY_VERSION_53 = new Version(5, 3);
        public static readonly Version SERENITY_VERSION_54 = new Version(5, 4);
        public static readonly Version SERENITY_VERSION_56 = new Version(5, 6);
        public static readonly Version SERENITY_VERSION_58 = new Version(5, 8);
        public static readonly Version SERENITY_VERSION_59 = new Version(5, 9);
        public static readonly Version SERENITY_VERSION_510 = new Version(5, 10);
    }
}
