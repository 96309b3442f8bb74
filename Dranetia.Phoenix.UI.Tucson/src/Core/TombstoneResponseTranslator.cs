using elnoVex;
using utils = elnoVex.utils;
using Dranetia.Phoenix.Common.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Translates elnovex status values into their equivalent <see cref="DecoderResponseStatus"/> value.
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public class TombstoneResponseTranslator
    {

        /// <summary>
        /// Only these statuses translate; any other value makes Translate throw.
        /// </summary>
        private static readonly Dictionary<utils.Status, DecoderResponseStatus> StatusReference = new Dictionary<utils.Status, DecoderResponseStatus>()
        {
            {utils.Status.Ok, DecoderResponseStatus.Ok },
            {utils.Status.NullPointer, DecoderResponseStatus.NullPointer },
            {utils.Status.InvalidValue, DecoderResponseStatus.InvalidValue },
            {utils.Status.InsufficientMemory, DecoderResponseStatus.InsufficientMemory },
            {utils.Status.InUse, DecoderResponseStatus.InUse },
            {utils.Status.NotInUse, DecoderResponseStatus.NotInUse },
            {utils.Status.TcnTimeOut, DecoderResponseStatus.TcnTimeOut },
            {utils.Status.Impermissible, DecoderResponseStatus.Impermissible },
            {utils.Status.SystemError, DecoderResponseStatus.SystemError },
            {utils.Status.TcnResponseError, DecoderResponseStatus.TcnResponseError },
            {utils.Status.TcnNoSocket, DecoderResponseStatus.TcnNoSocket },
            {utils.Status.TcnDisconnected, DecoderResponseStatus.TcnDisconnected },
            {utils.Status.TcnSendError, DecoderResponseStatus.TcnSendError },
            {utils.Status.CommandUnknown, DecoderResponseStatus.CommandUnknown },
        };

        /// <summary>
        /// Translates the status returned by elnovex commands.
        /// </summary>
        /// <param name="tfwStatus">The tfwStatus.</param>
        /// <returns><see cref="DecoderResponseStatus"/> matching the given status.</returns>
        public DecoderResponseStatus Translate(utils.Status tfwStatus)
        {
            DecoderResponseStatus response;
            // Unmapped statuses throw ArgumentException instead of returning a default, so callers
            // must expect it for new elnovex codes.
            if (!StatusReference.TryGetValue(tfwStatus, out response))
                throw new ArgumentException($"Status value: {tfwStatus} could not be translated to {nameof(DecoderResponseStatus)}");

            return response;
        }
    }
}
