// Stand-in for the video server's client SDK (Dranetia.Serenity): the API versions a system serves.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;

    public interface ISerVersions
    {
        string SystemId { get; }

        IList<Version> SupportedVersions { get; }
    }
}
