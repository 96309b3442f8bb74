// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Primitives;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Resources.Custom;
    using Dranetia.Serenity.Resources.Requests;
    using Dranetia.Serenity.Utils;

    public interface ISerFeature
    {
        string ActivationId { get; }

        string Name { get; }

        DateTime? Expiration { get; }

        int Count { get; }

        object GetFeatureDescription();

        Task<object> LinkDeviceToFeature(List<string> arg0);

        object Used { get; }
    }
}
