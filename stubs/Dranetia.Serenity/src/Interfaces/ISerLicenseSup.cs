// Stand-in for the video server's client SDK (Dranetia.Serenity): the system licence's Software Upgrade Plan.
namespace Dranetia.Serenity.Interfaces
{
    using System;

    public interface ISerLicenseSup
    {
        /// <summary>Null when the plan does not expire.</summary>
        DateTime? Expiration { get; }
    }
}
