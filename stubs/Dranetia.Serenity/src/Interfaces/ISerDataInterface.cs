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

    public interface ISerDataInterface
    {
        object Bitrate { get; }

        Task<ISerDataSession> CreateMjpegDataSession(SerNewMjpegDataSession newDataSession);

        object EndPoint { get; }

        bool IsD1Resolution();

        bool IsMulticast { get; }

        bool IsSIFResolution();

        bool IsTranscoded { get; }

        object Ordinal { get; }

        object Protocol { get; }

        object RenderType { get; }

        double XResolution { get; }

        double YResolution { get; }
    }
}
