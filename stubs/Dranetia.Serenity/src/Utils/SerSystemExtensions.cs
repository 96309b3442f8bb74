// Stand-in for the video server's client SDK (Dranetia.Serenity): a type the client code names.
namespace Dranetia.Serenity.Utils
{
    using System;

    public static class SerSystemExtensions
    {
        /// <summary>How far a server's clock may be from the workstation's before the client warns of it.</summary>
        public static readonly TimeSpan MAX_TIME_DIFFERENCE = TimeSpan.FromMinutes(1);
    }
}
