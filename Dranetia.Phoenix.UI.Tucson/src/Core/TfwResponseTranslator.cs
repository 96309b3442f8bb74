/*
 * Converts Tfw_Status codes into DecoderResponseStatus values through a fixed lookup table. Any
 * status that is not in the table causes an exception instead of a default value.
 */
using System;
using System.Collections.Generic;
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Responsible for translating Rio response statuses to Phoenix statuses.
    /// </summary>
    public class TfwResponseTranslator
    {
        #region Fields

        /// <summary>
        /// Holds 14 one-to-one pairs, shared by all instances. Some names change along the way, for
        /// example RESPONSE_ERROR becomes TcnResponseError and NO_SOCKET becomes TcnNoSocket. A
        /// Tfw_Status member left out of this table cannot be translated.
        /// </summary>
        private static readonly Dictionary<Tfw_Status, DecoderResponseStatus> StatusReference = new Dictionary<Tfw_Status, DecoderResponseStatus>()
        {
            { Tfw_Status.kTFW_STATUS_OK, DecoderResponseStatus.Ok },
            { Tfw_Status.kTFW_STATUS_NULL_POINTER, DecoderResponseStatus.NullPointer },
            { Tfw_Status.kTFW_STATUS_INVALID_VALUE, DecoderResponseStatus.InvalidValue },
            { Tfw_Status.kTFW_STATUS_INSUFFICIENT_MEMORY, DecoderResponseStatus.InsufficientMemory },
            { Tfw_Status.kTFW_STATUS_IN_USE, DecoderResponseStatus.InUse },
            { Tfw_Status.kTFW_STATUS_NOT_IN_USE, DecoderResponseStatus.NotInUse },
            { Tfw_Status.kTFW_STATUS_TCN_TIME_OUT, DecoderResponseStatus.TcnTimeOut },
            { Tfw_Status.kTFW_STATUS_IMPERMISSIBLE, DecoderResponseStatus.Impermissible },
            { Tfw_Status.kTFW_STATUS_SYSTEM_ERROR, DecoderResponseStatus.SystemError },
            { Tfw_Status.kTFW_STATUS_RESPONSE_ERROR, DecoderResponseStatus.TcnResponseError },
            { Tfw_Status.kTFW_STATUS_NO_SOCKET, DecoderResponseStatus.TcnNoSocket },
            { Tfw_Status.kTFW_STATUS_DISCONNECTED, DecoderResponseStatus.TcnDisconnected },
            { Tfw_Status.kTFW_STATUS_SEND_ERROR, DecoderResponseStatus.TcnSendError },
            { Tfw_Status.kTFW_STATUS_COMMAND_UNKNOWN, DecoderResponseStatus.CommandUnknown }
        };

        #endregion

        #region Public Methods And Operators

        /// <summary>
        /// Translates a received <see cref="Tfw_Status"/> from Rio into 
        /// a <see cref="DecoderResponseStatus"/>
        /// </summary>
        /// <param name="tfwStatus">Status sent by Rio.</param>
        /// <returns>Phoenix status representing the value of the Rio status.</returns>
        public DecoderResponseStatus Translate(Tfw_Status tfwStatus)
        {
            DecoderResponseStatus status;
            // Any value not in the table, including an int cast to Tfw_Status, ends in an
            // ArgumentException whose message names the value, so callers must handle that
            // exception.
            if (!StatusReference.TryGetValue(tfwStatus, out status))
            {
                throw new ArgumentException(string.Format("Status value: {0} could not be translated to DecoderResponseStatus", tfwStatus));
            }

            return status;
        }

        #endregion
    }
}
