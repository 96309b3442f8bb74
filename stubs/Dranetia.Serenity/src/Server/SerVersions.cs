// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the versions a system answers with.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Interfaces;

    internal class SerVersions : ISerVersions
    {
        public SerVersions(SerenityStore store)
        {
            SystemId = store.Id;
            SupportedVersions = store.SupportedVersions.ToList();
        }

        public string SystemId { get; }

        public IList<Version> SupportedVersions { get; }
    }
}
