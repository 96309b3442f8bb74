/*
 * Holds one client connection to a remote unit and turns each public command into a framed request
 * that is written to the socket, then blocks until a reply with the same message ID arrives or a
 * timeout fires. Incoming bytes are collected by TucsonSocketDataArrivedEvent, split into
 * signature-prefixed frames, parsed and passed to HandleResponse. HandleResponse either completes
 * the waiting request through the response tracker or, for replies no request waits for, forwards
 * events to the single registered listener through the broadcaster queues. A heartbeat callback
 * sends keep-alives when no data has arrived for a while and drops the socket when the silence
 * lasts too long. connectReq must run before any command, because every command writes to the
 * SocketEvents instance it creates, and Lock or getStatus checks the unit's API version, which
 * also sets UsesFtps.
 */
namespace elnoVex
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    using Common;
    using Common.Messages;
    using Errors;
    using Functional.Option;
    using Responses;

    using utils;

    /// <summary>
    /// Class manages the state for a connected Tombstone unit
    /// </summary>
    internal class Tombstone : TombstoneInterface
    {
        /// <summary>
        /// Internal instance of DLL blowfishencode function
        /// </summary>
        /// <param name="plainText">plaintext string</param>
        /// <param name="encodedText">salt</param>
        /// <param name="length">length of string</param>
        /// <returns>bool</returns>
        [DllImport("BlowfishDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool blowfishEncodeHelper(StringBuilder plainText, byte[] encodedText, int length);

        /// <summary>
        /// Passed as the authentication argument by the RTSP and file overloads of videoAdd, so
        /// those requests carry no encoded credentials; only the JPEG pull overload forwards its
        /// own Authentication value.
        /// </summary>
        const string NO_AUTH_TOKEN = "";

        // socket to a tombstone 
        private readonly TombstoneEventBroadcaster _evtBroadcaster;
        /// <summary>
        /// Remote address and port given to every new SocketEvents in connectReq; RemoteEndPoint
        /// also returns it, log lines name it, and the locked and unlocked notifications carry it.
        /// </summary>
        private readonly IPEndPoint _dest;
        /// <summary>
        /// Optional logger. Most calls go through the null-conditional operator, so a null logger
        /// mostly just silences output.
        /// </summary>
        private readonly LoggerUtil _logger;
        /// <summary>
        /// The one listener that receives connect, disconnect, lock and asynchronous event
        /// notifications. RegisterEventListener sets it, UnregisterEventListener clears it, and
        /// most broadcaster calls test it for null first.
        /// </summary>
        private TombstoneEventInterface _eventListener;
        /// <summary>
        /// Created by connectReq and kept afterwards. Every command writes to its OutputStream, so
        /// connectReq has to run first. Stop leaves this reference in place, so IsConnected then
        /// depends on what SocketEvents reports after stopping.
        /// </summary>
        private SocketEvents _se;

        // protobuff variables 
        private uint _messageID;

        // timer used to handle the keep alive function. 
        private Stopwatch _keepAliveTimer=new Stopwatch();

        // Parse Buffer
        private readonly ParseBuffer _parseBuffer = new ParseBuffer(16384);

        // receive events
        private Dictionary<uint, TaskCompletionSource<ResponseMsg>> _responseTracker = new Dictionary<uint, TaskCompletionSource<ResponseMsg>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Tombstone"/> class.
        /// </summary>
        /// <param name="evtBroadcaster">The evt Broadcaster.</param>
        /// <param name="dest">The destination address</param>
        /// <param name="logger">The logger to use.</param>
        public Tombstone(TombstoneEventBroadcaster evtBroadcaster, IPEndPoint dest, LoggerUtil logger)
        {
            this._evtBroadcaster = evtBroadcaster;
            this._dest = dest;
            this._logger = logger;

            byte[] byteAddress = dest.Address.GetAddressBytes();
            // A Random built with a fixed seed gives the same sequence every time, so one
            // destination address gets the same starting ID each time an instance is created.
            var randomizer = new Random(byteAddress[0] + (byteAddress[1] >> 8) + (byteAddress[1] >> 16) + (byteAddress[1] >> 24));
            // Next returns a value from 12345 up to 232999999, and GetNextMessageID counts upward
            // from it, so uint wrap-around is billions of requests away.
            this._messageID = (uint)randomizer.Next(12345, 233000000);
        }

        /// <summary>
        /// Stops the connection to the Tombstone
        /// </summary>
        public void Stop()
        {
            try
            {
                // Reset stops the stopwatch and sets it to zero. While Elapsed stays at zero,
                // TucsonSocketHeartbeatEvent fails its 2.5 s test, so no keep-alives go out after
                // Stop until data arrival or a new connect starts the timer again.
                this._keepAliveTimer.Reset();
                this._logger?.AddInfoLogEntry("Tombstone Stop");

                if (this._se != null)
                {
                    // Only the socket is stopped; the SocketEvents instance and its attached
                    // handlers remain in place.
                    this._se.Stop();
                }
            }
            catch (Exception e)
            {
                // Failures while stopping are logged and swallowed, so Stop and disconnectReq do
                // not throw to the caller.
                this._logger?.AddErrorLogEntry($"Exception occurred during tombstone stop: {e} : {e.StackTrace}");
            }
        }

        #region Socket callbacks

        /// <summary>
        /// Receives raw socket bytes, which may hold part of a frame, one frame or several frames.
        /// A frame is the four signature bytes, then a varint giving the payload length, then the
        /// payload. Bytes are appended to _parseBuffer, and complete frames are parsed and consumed
        /// in order. An incomplete frame stays buffered for the next call. The method returns true
        /// on every path, including after an exception.
        /// </summary>
        public virtual bool TucsonSocketDataArrivedEvent(byte[] data, int offset, int length, object context)
        {
            // Any incoming data counts as a sign of life, so the keep-alive clock restarts here;
            // the heartbeat measures silence from this point.
            this._keepAliveTimer.Restart();
            _logger?.AddVerboseLogEntry($"Tucson  TucsonSocketDataArrivedEvent: {Tools.ByteArrayToHexString(data, offset, length)}");

            try
            {
                // Appending first lets a frame that is split across several socket reads be put
                // back together. GetBuffer then exposes the unconsumed bytes as buffer,
                // bufferOffset and bufferLength.
                _parseBuffer.AddData(data, offset, length);
                int bufferOffset = 0;
                int bufferLength = 0;
                int varIntSize = 0;

                // Get latest buffer info
                var buffer = _parseBuffer.GetBuffer(ref bufferOffset, ref bufferLength);

                // While there may be messages in the buffer
                while (bufferLength > ResponseMessageSignature.Length + 1)
                {
                    // If we have enough data to check
                    while (bufferLength >= ResponseMessageSignature.Length + 1)
                    {
                        // Check signature
                        if (buffer[bufferOffset] == ResponseMessageSignature.Sig1 &&
                            buffer[bufferOffset + 1] == ResponseMessageSignature.Sig2 &&
                            buffer[bufferOffset + 2] == ResponseMessageSignature.Sig3 &&
                            buffer[bufferOffset + 3] == ResponseMessageSignature.Sig4)
                        {

                            // See if we can handle size info
                            var sizeOffset = ResponseMessageSignature.Length;
                            // A varint for a uint is at most five bytes, so the scan reads up to
                            // five bytes after the signature, or fewer if that is all that has
                            // arrived so far.
                            var sizeRemaining = Math.Min(5, bufferLength - sizeOffset);
                            var shift = 0;
                            // Each varint byte carries seven bits of the length in its low bits; a
                            // set high bit means another length byte follows.
                            const uint payMask = 0x7F;
                            const uint contMask = 0x80;
                            const uint varIntShift = 7;

                            uint pbLength = 0;
                            // varIntSize is reset for every candidate frame because it later
                            // decides how many bytes to consume. Once a length is found, the code
                            // waits until signature, varint and payload are all present. For
                            // example, with a four-byte signature, two length bytes and a length
                            // of 300, it needs 306 bytes before it breaks out to parse.
                            varIntSize = 0;
                            bool found = false;
                            for (int j = 0; j < sizeRemaining && !found; j++)
                            {
                                varIntSize++;
                                var sizeIndex = bufferOffset + sizeOffset + j;
                                // Groups are little-endian: byte j adds its low seven bits shifted
                                // left by 7*j. For example, bytes 0xAC 0x02 give 0x2C + (0x02 <<
                                // 7) = 44 + 256 = 300 with varIntSize 2, because 0x02 has its high
                                // bit clear.
                                pbLength |= (uint)(buffer[sizeIndex] & payMask) << (j * (int)varIntShift);
                                // A byte with the high bit clear ends the length field; found
                                // stops the loop, so varIntSize counts only the length bytes.
                                if ((buffer[sizeIndex] & contMask) == 0)
                                {
                                    found = true;
                                }
                            }
                        
                            // If we didn't find the end and didn't get the full size
                            if (!found)
                            {
                                // If we didn't get enough data, 
                                if (sizeRemaining < 5)
                                {
                                    // Wait for more data
                                    return true;
                                }

                                // Didn't find message size
                                _logger?.AddErrorLogEntry($"Tucson  TucsonSocketDataArrivedEvent ERROR: Unable to parse message size.");
                                // Five continuation bytes in a row cannot form a uint length, so
                                // this signature match is treated as false. One byte is dropped
                                // and scanning resumes at the next position.
                                _parseBuffer.Consume(1);
                            }
                            else
                            {
                                // Is there a complete message
                                if (bufferLength < (ResponseMessageSignature.Length + varIntSize + pbLength))
                                {
                                    // Wait for more data
                                    return true;
                                }

                                // A complete message is available
                                break;
                            }
                        }
                        else
                        {
                            // Not our signature, move on
                            _parseBuffer.Consume(1);
                        }

                        // Get updated buffer info
                        buffer = _parseBuffer.GetBuffer(ref bufferOffset, ref bufferLength);
                    }

                    // If we don't have a message
                    if (bufferLength < ResponseMessageSignature.Length + 1)
                    {
                        // Reaching here means the scan consumed every byte that could not start a
                        // frame; the few bytes left wait in _parseBuffer for the next call.
                        break;
                    }

                    // Parse the message should work
                    var rm = Common.Messages.ResponseMessageWrap.Parse(buffer, bufferOffset, bufferLength);

                    // HandleResponse runs before the command type is validated, so a reply with an
                    // unknown Cmd still reaches the message-ID lookup and the default branch of
                    // the switch.
                    this.HandleResponse(rm);


                    // The command value decides how much is consumed. A known command consumes the
                    // whole frame: the parsed message's SerializedSize plus the varint and
                    // signature lengths, for example 300 + 2 + 4 = 306 bytes. For an unknown
                    // command only the signature and length bytes are removed. The payload bytes
                    // left behind are then skipped one at a time by the signature scan, unless
                    // they happen to contain a signature.
                    if (Enum.IsDefined(typeof(CmdType), rm.Cmd))
                    {
                        // If we didn't complain, consume the message
                        _parseBuffer.Consume(rm.SerializedSize + varIntSize + ResponseMessageSignature.Length);
                    }
                    else
                    {
                        //The size of the signature should always be 4 bytes.
                        _logger?.AddErrorLogEntry($"Tucson  TucsonSocketDataArrivedEvent ERROR: Unexpected response type: {rm.Cmd}:{Tools.ByteArrayToHexString(data, offset, length)}");
                        _parseBuffer.Consume(ResponseMessageSignature.Length + varIntSize);
                    }

                    // Get updated buffer info
                    buffer = _parseBuffer.GetBuffer(ref bufferOffset, ref bufferLength);
                }

            }
            catch (Exception e)
            {
                // drop any pending data on the floor.
                _parseBuffer.Empty();

                // Any exception from parsing or handling empties _parseBuffer, so a damaged frame
                // cannot block later frames, but any partial frame buffered after it is lost too.
                // The hex dump in the log covers only the bytes of this call, not the whole
                // buffer.
                _logger?.AddErrorLogEntry($"Tucson  TucsonSocketDataArrivedEvent ERROR: {Tools.ByteArrayToHexString(data, offset, length)}");
                _logger?.AddErrorLogEntry($"Response Message Error: {e.Message}{Environment.NewLine}{e.StackTrace}");
            }

            // Parse problems are reported only through the log; the return value stays true.
            return true;
        }

        public virtual bool TucsonSocketErrorEvent(string message, byte[] data, int offset, int length, object context)
        {
            // Socket errors are only logged. This handler returns false, while the data, message
            // and idle handlers return true.
            _logger?.AddErrorLogEntry($"Tucson  TucsonSocketErrorEvent: {message}: {(data == null ? "NULL" : Tools.ByteArrayToHexString(data, offset, length))}");
            return false;
        }

        public virtual bool TucsonSocketMessageEvent(string message, byte[] data, int offset, int length, object context)
        {
            // Informational socket messages are logged with a hex dump of any attached bytes; a
            // null array is printed as NULL instead of being dumped.
            _logger?.AddInfoLogEntry($"Tucson  TucsonSocketMessageEvent: {message}: {(data == null ? "NULL" : Tools.ByteArrayToHexString(data, offset, length))}");

            return true;
        }

        public virtual bool TucsonSocketIdleEvent(object context)
        {
            // Idle notifications need no action here; keep-alive timing is driven by the heartbeat
            // callback instead.
            return true;
        }

        /// <summary>
        /// Called periodically by SocketEvents. If more than 2.5 s have passed since data last
        /// arrived, a keep-alive is written without waiting for its reply. Sending does not restart
        /// the timer, so every heartbeat sends another keep-alive while the silence lasts. Once the
        /// silence reaches 4.5 s, the timer is reset and the socket is disconnected. For example,
        /// with no traffic after the last reply, a heartbeat at 3 s sends a keep-alive, and one at
        /// 4.6 s sends again and then disconnects.
        /// </summary>
        public virtual void TucsonSocketHeartbeatEvent(object context)
        {
            try
            {
                // A reset stopwatch reports zero, so this test also keeps the method idle after
                // Stop or after a forced disconnect until the timer is started again.
                if (this._keepAliveTimer.Elapsed.TotalSeconds > 2.5)
                {
                    if (this._se == null)
                    {
                        // With no socket, the timer is reset, which stops further attempts until a
                        // connect or incoming data starts it again.
                        _logger?.AddErrorLogEntry($"Can't Send Keep Alive - No Socket");
                        _keepAliveTimer.Reset();
                        return;
                    }

                    // Keep-alives draw from the same ID sequence as commands, but no waiter is
                    // registered for them; their replies fall through HandleResponse to the KEEP
                    // case, which only logs them.
                    uint msgID = GetNextMessageID();

                    _logger?.AddInfoLogEntry($"Sending a keep-alive to Tombstone: {msgID}");

                    ResponseMsg rm;

                    try
                    {
                        var kaMsg = new KeepAliveMsg(this._se.OutputStream, msgID);
                        // SendKeepAlive reports SUCCESS as soon as the message is written, so the
                        // status tested next reflects the write and not a reply from the unit.
                        rm = SendKeepAlive(kaMsg);

                        if (rm.Status == (int)Status.SUCCESS)
                        {
                            _logger?.AddVerboseLogEntry($"Successfully executed KeepAlive Tombstone {msgID} with status {(Status)rm.Status}");
                        }
                        else
                        {
                            _logger?.AddErrorLogEntry($"Error In the Response Message for sending KeepAlive Tombstone: {rm.Status}, {msgID}");
                        }
                    }
                    catch
                    {
                        // Exceptions from building or writing the keep-alive are logged here, so
                        // the silence check below still runs.
                        _logger?.AddErrorLogEntry($"Error occurred while trying to send KeepAlive");
                    }

                    // Code to Test the Disconnecting of the Socket
                    if (this._keepAliveTimer.Elapsed.TotalSeconds >= 4.5)
                    {
                        // Elapsed is measured from the last data arrival, so this fires when 4.5 s
                        // pass without any bytes, even though keep-alives went out. Resetting
                        // first keeps the next heartbeat from disconnecting a second time.
                        _logger?.AddErrorLogEntry($"Error occurred. Keepalive > 4.5 seconds, disconnecting ...");
                        this._keepAliveTimer.Reset();
                        _se.OnSocketDisconnect();
                    }
                }
            }
            catch (Exception e)
            {
                // An exception anywhere else in the heartbeat resets the timer and drops the
                // socket through DisconnectSocket, rather than the OnSocketDisconnect path used
                // above.
                _logger?.AddErrorLogEntry($"Keepalive Message Exception: {e.Message}{Environment.NewLine}{e.StackTrace}");
                this._keepAliveTimer.Reset();
                _se.DisconnectSocket();
            }

        }

        public virtual void TombstoneSocketConnectEvent(object context)
        {
            // Reset followed by Start begins measuring silence at the moment of connection, so a
            // unit that sends nothing at all is disconnected about 4.5 s later.
            this._keepAliveTimer.Reset();
            this._keepAliveTimer.Start();

            if (this._eventListener != null)
            {
                // The connected notification carries RemoteEndPoint. If no listener is registered
                // at this moment, the event is not queued and is not delivered later.
                this._evtBroadcaster.QueueConnected(this._eventListener, this.RemoteEndPoint);
            }
        }

        public virtual void TombstoneSocketDisconnectEvent(object context)
        {
            if (this._eventListener != null)
            {
                // The disconnect notification goes through the broadcaster queue only when a
                // listener is registered; the keep-alive timer is left as it is.
                this._evtBroadcaster.QueueDisconnected(this._eventListener);
            }
        }

        #endregion Socket callbacks

        /// <summary>
        /// Each call builds a fresh SocketEvents for _dest, bound locally to any address and an
        /// OS-chosen port (port 0). It subscribes this object's handlers before starting, so no
        /// early connect or data event is missed. A true result only means the start was issued;
        /// the outcome of the connection arrives later through TombstoneSocketConnectEvent or the
        /// error handler. Listeners added to an earlier instance are not carried over.
        /// </summary>
        public Status connectReq()
        {
            _logger?.AddInfoLogEntry($"connectReq issued. {this._dest} ");

            this._se = new SocketEvents(
                this._dest,
                new IPEndPoint(IPAddress.Any, 0),
                SocketType.Stream,
                8096,
                this._logger,
                this);

            this._se.DataEvent += this.TucsonSocketDataArrivedEvent;
            this._se.SocketErrorEvent += this.TucsonSocketErrorEvent;
            this._se.SocketIdleEvent += this.TucsonSocketIdleEvent;
            this._se.SocketMessageEvent += this.TucsonSocketMessageEvent;
            this._se.SocketHeartbeatEvent += this.TucsonSocketHeartbeatEvent;
            this._se.ConnectEvent += this.TombstoneSocketConnectEvent;
            this._se.DisconnectEvent += this.TombstoneSocketDisconnectEvent;

            // if the socket open succeeds the error codes will be dealt with by the Async Event.
            if (this._se.Start())
            {
                return Status.SUCCESS;
            }

            // Only a failing Start maps to ERROR_SOCKET_FAIL. Connection failures after a
            // successful start are reported by the socket events, not by this return value.
            return Status.ERROR_SOCKET_FAIL;
        }

        public Status disconnectReq()
        {
            _logger?.AddInfoLogEntry($"disconnectReq issued. {this._dest} ");

            // Disconnecting is Stop plus a log line, so it reports SUCCESS even when Stop caught
            // and logged an exception.
            this.Stop();

            return Status.SUCCESS;
        }

        public IPEndPoint RemoteEndPoint => this._dest;

        /// <summary>
        /// The add and remove helpers forward extra delegates to the current SocketEvents. Before
        /// connectReq they do nothing. Because connectReq replaces the instance, delegates added
        /// earlier are not moved to a new connection.
        /// </summary>
        public void AddDataListener(SocketDataArrivedEvent de)
        {
            if (this._se != null)
            {
                this._se.DataEvent += de;
            }
        }

        public void AddSocketErrorListener(Common.SocketError se)
        {
            if (this._se != null)
            {
                this._se.SocketErrorEvent += se;
            }
        }

        public void AddSocketIdleListener(SocketIdle si)
        {
            if (this._se != null)
            {
                this._se.SocketIdleEvent += si;
            }
        }

        public void AddSocketMessageListener(SocketMessage sm)
        {
            if (this._se != null)
            {
                this._se.SocketMessageEvent += sm;
            }
        }

        /// <summary>
        /// Removal affects only the current SocketEvents; a delegate added to an earlier instance
        /// stays attached to that instance.
        /// </summary>
        public void RemoveDataListener(SocketDataArrivedEvent de)
        {
            if (this._se != null)
            {
                this._se.DataEvent -= de;
            }
        }

        public void RemoveSocketErrorListener(Common.SocketError se)
        {
            if (this._se != null)
            {
                this._se.SocketErrorEvent -= se;
            }
        }

        public void RemoveSocketIdleListener(SocketIdle si)
        {
            if (this._se != null)
            {
                this._se.SocketIdleEvent -= si;
            }
        }

        public void RemoveSocketMessageListener(SocketMessage sm)
        {
            if (this._se != null)
            {
                this._se.SocketMessageEvent -= sm;
            }
        }

        /// <summary>
        /// False before connectReq; afterwards it mirrors the socket's own state, which
        /// CheckConnection also tests before each command.
        /// </summary>
        public bool IsConnected => this._se != null && this._se.IsConnected;

        /// <summary>
        /// Register an event listener
        /// </summary>
        /// <param name="tei">The Event Listener Interface to register</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status RegisterEventListener(TombstoneEventInterface tei)
        {
            // Only one listener is held; registering again replaces the previous one instead of
            // adding a second.
            this._eventListener = tei;
            return Status.SUCCESS;
        }

        /// <summary>
        /// Unregister an event listener
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status UnregisterEventListener()
        {
            // After this, event callbacks skip broadcasting wherever they test the listener for
            // null.
            this._eventListener = null;
            return Status.SUCCESS;
        }

        /// <summary>
        /// Parses a version of the form major:minor that comes from Lock, an unsolicited LOCK reply
        /// or getStatus. Accepted versions are any major below 3, or exactly 3 with minor 0. For
        /// example, "2:7" and "3:0" succeed; "4:0" gives ERROR_VERSION_TOO_HIGH and "3:1" gives
        /// ERROR_VERSION_NOT_SUPPORTED, both queued to the listener and returned as
        /// ERROR_INCOMPATIBLE_VERSION. A string without a second part throws at tmp[1], and
        /// non-numeric parts throw from uint.Parse.
        /// </summary>
        private Status CheckCfgApiVersion(string version)
        {
            char[] delimiters = { ':' };
            // RemoveEmptyEntries ignores doubled or leading colons, so "3::0" parses the same as
            // "3:0".
            string[] tmp = version.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            uint major = uint.Parse(tmp[0]);
            uint minor = uint.Parse(tmp[1]);

            Error err = Error.NONE;
            string message = string.Empty;

            // the supported API version is 3.0; our major version should never be greater
            if (3u < major)
            {
                message = $"Major Version Mismatch : {version}";
                err = Error.ERROR_VERSION_TOO_HIGH;

                _logger?.AddErrorLogEntry($"Major Version Mismatch while Locking Tombstone {this._dest}: {version}");
            }
            else if (major == 3u && 0u < minor)
            {
                message = $"Minor Version Unsupported : {version}";
                err = Error.ERROR_VERSION_NOT_SUPPORTED;
                _logger?.AddErrorLogEntry($"Minor Version Un-supported while Locking Tombstone {this._dest}: {version}");
            }

            if (err != Error.NONE)
            {
                // The error is queued with uint.MaxValue in place of a stream handle, and with
                // whatever listener is currently registered.
                this._evtBroadcaster.QueueError(this._eventListener, message, err, uint.MaxValue);
                return Status.ERROR_INCOMPATIBLE_VERSION;
            }

            // UsesFtps changes only when a version is accepted. Because a major above 3 is
            // rejected, it ends up true for exactly 3 and false for anything lower.
            this.UsesFtps = major >= 3;

            return Status.SUCCESS;
        }

        /// <summary>
        /// Locks the Tombstone
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status Lock()
        {
            // nameof yields "Lock" as the command name in the not-connected log line.
            Status chk = this.CheckConnection(nameof(this.Lock));
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"Locking Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            // Each request takes a fresh ID from the counter; SendMessage uses that ID to match
            // the reply to this request.
            uint msgID = this.GetNextMessageID();
            var msg = new LockMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for Lock Tombstone {this._dest}: {response.Status}, {msgID}");
                // A failed lock returns the unit's own status code cast to Status, without looking
                // at the version.
                return (Status)response.Status;
            }
                    
            this._logger?.AddInfoLogEntry($"Successfully executed Lock Tombstone {this._dest}: {msgID}, Version {response.Value}");

            // The reply's Value holds the version string. A successful lock without it is reported
            // as ERROR_INVALID_ARG; with it, the version check decides the final status.
            if (response.HasValue)
            {
                return this.CheckCfgApiVersion(response.Value);
            }

            return Status.ERROR_INVALID_ARG;
        }

        /// <summary>
        /// Unlocks the Unit
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status Unlock()
        {
            Status chk = this.CheckConnection("Unlock Tombstone");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            // This line goes through LoggerSingleton rather than _logger, so it is written whether
            // or not a logger was given to the constructor.
            LoggerSingleton.LogInfo(
                $"Unlocking Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            var msg = new UnlockMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            // PrintSimpleResponseStatus only logs. The status returned is the unit's code, or a
            // locally built code when the send failed or timed out.
            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Unlock Tombstone");
            return (Status)response.Status;
        }

        /// <summary>
        /// forces an unlock
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status ForceUnlock()
        {
            Status chk = this.CheckConnection("Force Unlock Tombstone");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"Force Unlocking Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // Force unlock differs from Unlock only in the message type sent; the reply is handled
            // the same way.
            var msg = new ForceUnlockMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Force Unlock Tombstone");
            return (Status)response.Status;
        }

        /// <summary>
        /// Resets the Tombstone configuration
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status ClearConfig()
        {
            Status chk = this.CheckConnection("Clear Config");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"ClearConfig Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // The reply status is passed straight through; ClearConfig reads no other reply
            // fields.
            var msg = new ClearConfigMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Clear Config");
            return (Status)response.Status;
        }

        /// <summary>
        /// Updates Authentication obfuscation for secure communications
        /// </summary>
        /// <param name="authentication">credentials for decryption</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status UpdateAuthentication(string authentication)
        {
            Status chk = this.CheckConnection("Update Authentication");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"UpdateAuthentication Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            // The connection check runs first, so an empty string sent to a disconnected unit
            // reports the connection error rather than ERROR_INVALID_ARG. A null string throws
            // NullReferenceException here.
            if (authentication.Length == 0)
                return Status.ERROR_INVALID_ARG;

             int blowfishBlockLength = 8;
            // Rounds the text length up to whole 8-character blocks: 13 characters give ((13 + 7)
            // / 8) * 8 = 16, and 16 characters give 16.
            int bufferLength = ((authentication.Length + blowfishBlockLength - 1) / blowfishBlockLength) * blowfishBlockLength;
            // blowfishEncode writes 16 bytes per 8-character block, twice the block length, so the
            // buffer needs bufferLength * 2 bytes. For example, 13 characters make two blocks and
            // need 32 bytes.
            byte[] encryptedValue = (new byte[bufferLength * 2]).ToArray();
            // For any non-empty input, the returned count equals the buffer size, because each
            // block adds exactly 16 bytes.
            int encrytedLength = this.blowfishEncode(authentication, encryptedValue, blowfishBlockLength);
            // Blowfish Encode.
            this._logger.AddInfoLogEntry(
                $"updateAuthentication len {authentication.Length}, bufSize {bufferLength}, bytes {encrytedLength}");

            uint msgID = this.GetNextMessageID();
            var msg = new AuthenticationUpdateMsg(this._se.OutputStream, msgID);
            // ByteString.CopyFrom copies the array into the message, so the Array.Clear that
            // follows zeroes only the local buffer and does not change what is sent.
            msg.SetAuthentication(Google.ProtocolBuffers.ByteString.CopyFrom(encryptedValue));

            // Clear the buffer.
            Array.Clear(encryptedValue, 0, encrytedLength);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Update Authentication");
            return (Status)response.Status;
        }

        /// <summary>
        /// Method to add video
        /// </summary>
        /// <param name="settings">The settings required for a stream</param>
        /// <returns>The process add response</returns>
        public ProcessAddResponse videoAdd(StreamSettings.StreamSettings settings)
        {
            // Dispatches on the runtime type of settings; each supported type has a private
            // overload that maps its properties onto the full videoAdd. A null value or any other
            // type throws NotSupportedException.
            if (settings is StreamSettings.RtspStreamSettings rtspSettings)
            {
                return this.videoAdd(rtspSettings);
            }
            else if (settings is StreamSettings.JpegPullStreamSettings pullSettings)
            {
                return this.videoAdd(pullSettings);
            }
            else if (settings is StreamSettings.FileStreamSettings fileSettings)
            {
                return this.videoAdd(fileSettings);
            }
            else
            {
                throw new NotSupportedException("StreamSettings is not supported.");
            }
        }

        private ProcessAddResponse videoAdd(StreamSettings.RtspStreamSettings settings)
        {
            // RTSP is the only path that forwards the secondary and metadata URLs, start-up mode,
            // TCP forcing, transcoding, fixed latency, RTP latency and thermal settings. Null URLs
            // become empty strings here, so SetMetadataURL is still called, with an empty value.
            return this.videoAdd(
                settings.Url,
                settings.LayerHandle,
                settings.Position,
                settings.PlayState,
                settings.PipelineType,
                settings.SecondaryUrl ?? string.Empty,
                settings.MetadataUrl ?? string.Empty,
                settings.StartUpMode,
                settings.Rotation,
                settings.ForceTcp,
                NO_AUTH_TOKEN,
                enableGpuDecode: settings.EnableGpuDecode,
                stretchVideoToFitCell: settings.StretchVideoToFitCell,
                allowBuffering: settings.AllowBuffering,
                enableLiveTimestamp: settings.EnableLiveTimestamp,
                enableAllFrameRewind: settings.EnableAllFrameRewind,
                streamIsTranscoded: settings.IsStreamTranscoded,
                useFixedLatency: settings.UseFixedLatency,
                rtpLiveLatencyMs: settings.RtpLiveLatencyMs,
                thermalEtdConfig: settings.ThermalEtdConfig);
        }

        private ProcessAddResponse videoAdd(StreamSettings.FileStreamSettings settings)
        {
            // File streams pass null secondary and metadata URLs, StartUpMode.None, forceTcp false
            // and no credentials. Because the metadata URL is null, SetMetadataURL is skipped, and
            // options not listed here take videoAdd's defaults.
            return this.videoAdd(
                settings.Url,
                settings.LayerHandle,
                settings.Position,
                settings.PlayState,
                settings.PipelineType,
                null,
                null,
                StartUpMode.None,
                settings.Rotation,
                false,
                NO_AUTH_TOKEN,
                enableGpuDecode: settings.EnableGpuDecode,
                stretchVideoToFitCell: settings.StretchVideoToFitCell,
                allowBuffering: settings.AllowBuffering,
                enableLiveTimestamp: settings.EnableLiveTimestamp,
                enableAllFrameRewind: settings.EnableAllFrameRewind);
        }

        private ProcessAddResponse videoAdd(StreamSettings.JpegPullStreamSettings settings)
        {
            // JPEG pull is the only overload that sends its own credentials and a pull rate; a
            // null PullRate becomes zero seconds inside videoAdd.
            return this.videoAdd(
                settings.Url,
                settings.LayerHandle,
                settings.Position,
                settings.PlayState,
                settings.PipelineType,
                null,
                null,
                StartUpMode.None,
                settings.Rotation,
                false,
                settings.Authentication,
                pullRate: settings.PullRate,
                enableGpuDecode: settings.EnableGpuDecode,
                stretchVideoToFitCell: settings.StretchVideoToFitCell,
                allowBuffering: settings.AllowBuffering,
                enableLiveTimestamp: settings.EnableLiveTimestamp,
                enableAllFrameRewind: settings.EnableAllFrameRewind);
        }


        /// <summary>
        /// Encouder the text using blowfish encrption
        /// </summary>
        /// <param name="plainText">text to be encoded</param>
        /// <param name="encryptedBytes">salt to be used</param>
        /// <param name="blockLen">length of text block</param>
        /// <returns>Returns byte encoded text</returns>
        internal int blowfishEncode(string plainText, byte[] encryptedBytes, int blockLen)
        {
            // Encodes plainText in slices of blockLen characters, calling the native helper once
            // per slice. Each call fills a 2 * blockLen byte block, which is appended to
            // encryptedBytes. The caller must size encryptedBytes for ceil(length / blockLen) * 2
            // * blockLen bytes, or CopyTo throws ArgumentException. An empty string encodes
            // nothing and returns 0.
            int currSizeOfEncoded = 0;
            int reserveSize = 2 * blockLen;

            for (int i = 0; i < plainText.Length; i = i + blockLen)
            {
                // The last slice may be shorter: for 13 characters the slices start at 0 and 8 and
                // have lengths 8 and 5.
                int sizeOfText = i + blockLen <= plainText.Length ? blockLen : plainText.Length - i;
                byte[] intermediateEncode = (new byte[reserveSize]).ToArray();

                // The StringBuilder holds just this slice, with capacity blockLen. The helper's
                // bool result is not examined, and the full block is copied either way.
                blowfishEncodeHelper(new StringBuilder(plainText, i, sizeOfText, blockLen), intermediateEncode, reserveSize);
                // The whole 16-byte block is copied, so the output advances by reserveSize per
                // slice regardless of the slice's length; 13 characters produce 32 bytes.
                intermediateEncode.CopyTo(encryptedBytes, currSizeOfEncoded);
                currSizeOfEncoded = currSizeOfEncoded + reserveSize;

                // Clear the buffer.
                Array.Clear(intermediateEncode, 0, reserveSize);
            }

            return currSizeOfEncoded;
        }
                
        /// <summary>
        /// Requests the Tombstone to start a video stream
        /// </summary>
        /// <param name="url">           Where the video stream should come from - typically rtsp://IP_Address:port/stream.ext</param>
        /// <param name="layerHandle">   Multilayer video Layer valid values are 0 - 9</param>
        /// <param name="position">      Location of the video. coordinates are in pixels</param>
        /// <param name="playState">     The initial playstate for the video: Anchor and Initiate are the tombstone
        ///                              timestamps for Playback start time. Speed values less than 1 are Slow-Motion play.
        ///                              Speed values greater than 1.0 are reserved for future implementation of fast forward.
        ///                              Any "Live" play has a Speed of zero.</param>
        /// <param name="pipeline">      Pipeline Template for processing stream</param>
        /// <param name="secondaryUrl">  Optional URL to be used when maximizing a video.  The URL from a different video stream
        ///                              may be specified here.  This allows a secondary higher bandwidth stream to be shown at better
        ///                              quality when maximized.  If left empty, the primary stream will be reused and the secondary
        ///                              stream will not be used.</param>
        /// <param name="metadataUrl">   Optional URL used for Metadata, Analytics and Timestamping if present. In the case of obtaining these,
        ///                              the Metadata Url must be present to use these features.</param>
        /// <param name="startUpMode">   StartUpMode to specify additional startup functionality.</param>
        /// <param name="rotation">      Rotation of the video, or zero for no rotation</param>
        /// <param name="forceTcp">      forces usage of TCP for missed interleaved frames</param>
        /// <param name="authentication">The authentication string to use for this request.</param>
        /// <param name="pullRate">       Optional: used when the URL is a JPEG Pull. Zero sets the pull rate to the maximum that can be done</param>
        /// <param name="enableGpuDecode">allow Gpu decode if possible</param>
        /// <param name="stretchVideoToFitCell">If needs be, stretch the video to fit the grid cell</param>
        /// <param name="allowBuffering">When buffering streams, allow the stream to be buffered if needed.</param>
        /// <param name="enableLiveTimestamp">request live timestamp for the video.</param>
        /// <param name="streamIsTranscoded">when true, bypass the smart transcoding filter.</param>
        /// <param name="rtpLiveLatencyMs">indicates the historical rtp buffer size in the transcoded stream</param>
        /// <returns>ID of the video stream</returns>
        internal ProcessAddResponse videoAdd(
            string url,
            uint layerHandle,
            Int32Rect position,
            global::Common.PlayState playState,
            PipelineTemplate pipeline,
            string secondaryUrl = null,
            string metadataUrl = null,
            StartUpMode startUpMode = StartUpMode.None,
            int rotation = 0,
            bool forceTcp = false,
            string authentication = "",
            TimeSpan? pullRate = null,
            bool enableGpuDecode = true,
            bool stretchVideoToFitCell = false,
            bool allowBuffering = false,
            bool enableLiveTimestamp = false,
            bool enableAllFrameRewind = false,
            bool streamIsTranscoded = false,
            bool useFixedLatency = false,
            uint rtpLiveLatencyMs = 1500,
            (bool, double, double) thermalEtdConfig = default)
        {
            // handle stays 0 unless a successful reply includes one, so on failure, or when the
            // unit omits the handle, callers get 0 together with the returned status.
            uint handle = 0;
            LoggerSingleton.LogInfo("Tombstone Adding Video");
            // Nothing is built before the connection check; on failure the response carries that
            // status and no handle.
            Status chk = this.CheckConnection("Add Video");
            if (chk != Status.SUCCESS)
            {
                return new ProcessAddResponse(chk);
            }

            _logger?.AddInfoLogEntry($"VideoAdd Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            // build video message
            uint msgID = this.GetNextMessageID();
            VideoAddMsg msg = new VideoAddMsg(this._se.OutputStream, msgID);

            // The Int32Rect is split: its Width and Height become the size, and its X and Y become
            // the position.
            msg.SetSize(new Vector2DSize(position.Width, position.Height));
            msg.SetPosition(new Vector2DSize(position.X, position.Y));
            msg.SetLayerHandle(layerHandle);
            msg.SetAnchor(playState.Anchor);
            msg.SetInitiate(playState.Initiate);
            msg.SetRotation(rotation);
            msg.SetSpeed(playState.Speed);
            msg.SetURL(url);
            msg.SetSecondaryURL(secondaryUrl ?? string.Empty);
            // A metadata URL is set only when non-null, while the secondary URL is always set,
            // with null turned into an empty string.
            if (metadataUrl != null)
            {
                msg.SetMetadataURL(metadataUrl);
            }

            // Thermal settings are sent only when their first element is true; the default tuple
            // has false there, so they are left out unless requested.
            if (thermalEtdConfig.Item1)
            {
                msg.SetThermalEtdConfig(thermalEtdConfig.Item1, thermalEtdConfig.Item2, thermalEtdConfig.Item3);
            }

            msg.SetStartUpMode(startUpMode);
            msg.SetXmlPipeline(pipeline.getXMLString());
            msg.SetForceTcp(forceTcp);

            ResponseMsg response;

            // A null authentication string throws NullReferenceException here; an empty one sends
            // the request without credentials.
            if (authentication.Length > 0)
            {
                // add authentication to the message if it exists
                // encode authentication
                int blowfishBlockLength = 8;
                // Same sizing as UpdateAuthentication: ceil(length / 8) blocks, each encoded to 16
                // bytes. A 20-character credential gives ((20 + 7) / 8) * 8 = 24 and a 48-byte
                // buffer, matching three blocks of 16.
                int bufferLength = ((authentication.Length + blowfishBlockLength - 1) / blowfishBlockLength) * blowfishBlockLength;
                byte[] encryptedValue = (new byte[bufferLength * 2]).ToArray();
                int encrytedLength = this.blowfishEncode(authentication, encryptedValue, blowfishBlockLength);

                this._logger.AddInfoLogEntry($"videoAdd authentication len {authentication.Length}, bufSize {bufferLength}, bytes {encrytedLength}");

                // The copy taken by CopyFrom is what goes out; the local array is zeroed right
                // afterwards.
                msg.SetAuthentication(Google.ProtocolBuffers.ByteString.CopyFrom(encryptedValue));

                // Clear the buffer, since authentication is a sensitive information.
                Array.Clear(encryptedValue, 0, encrytedLength);
            }

            // A missing pull rate is sent as zero seconds.
            msg.SetPullRate(pullRate ?? TimeSpan.FromSeconds(0.0d));

            msg.SetEnableGpuDecode(enableGpuDecode);
            msg.SetStretchToFit(stretchVideoToFitCell);
            msg.SetAllowBuffering(allowBuffering);
            msg.SetEnableLiveTimestamp(enableLiveTimestamp);
            msg.SetEnableAllFrameRewind(enableAllFrameRewind);
            msg.SetStreamIsTranscoded(streamIsTranscoded);
            msg.SetUseFixedLatency(useFixedLatency);
            msg.SetRtpLiveLatencyMs(rtpLiveLatencyMs);

            // Uses the default 3000 ms wait; a timeout also disconnects the socket inside
            // SendMessage.
            response = this.SendMessage(msg);
            if (response.Status != (int)Status.SUCCESS)
            {
                _logger?.AddErrorLogEntry($"Error In the Video Response Message Video Add: {response.Status} from Tombstone {this._dest}");
            }
            else
            {
                // A successful status without a handle is only logged, so the response still
                // reports SUCCESS, with handle 0.
                if (response.HasHandle)
                {
                    handle = response.Handle;
                    _logger?.AddInfoLogEntry($"Handle {handle} In the Video Response Message Video Add from Tombstone {this._dest}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"No Handle In the Video Response Message Video Add from Tombstone {this._dest}");
                }
            }

            return new ProcessAddResponse((Status)response.Status, handle);
        }

        /// <summary>
        /// Stops a video stream
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public VideoStopResponse videoStop(uint handle)
        {
            LoggerSingleton.LogInfo("Tombstone Stopping Video");
            Status chk = this.CheckConnection("Stop Video");
            if (chk != Status.SUCCESS)
            {
                return new VideoStopResponse(chk);
            }

            _logger?.AddInfoLogEntry($"VideoStop Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoStopMsg msg = new VideoStopMsg(this._se.OutputStream, msgID);

            msg.SetStreamHandle(handle);

            // The stop result wraps only the status; no other reply field is read.
            ResponseMsg response = this.SendMessage(msg);
            var result = (Status)response.Status;            
            if (response.Status != (int)Status.SUCCESS)
            {
                _logger?.AddErrorLogEntry($"Error In the Video Response Message Video Stop: {response.Status} from Tombstone {this._dest}");
            }

            return new VideoStopResponse(result);
        }

        /// <summary>
        /// Modifies a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="windowPosition">The location to place the video</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoModify(uint streamHandle, Int32Rect windowPosition)
        {
            // Without a crop, Rect.Empty is sent as the crop value.
            return this.videoModify(streamHandle, windowPosition, Rect.Empty);
        }

        /// <summary>
        /// Modifies a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="windowPosition">The location to place the video</param>
        /// <param name="crop">The crop (window trim) to use on the stream</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoModify(uint streamHandle, Int32Rect windowPosition, Rect crop)
        {
            LoggerSingleton.LogInfo("Tombstone Modifying Video");
            Status chk = this.CheckConnection("Modify Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"VideoModify Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoModifyMsg msg = new VideoModifyMsg(this._se.OutputStream, msgID);

            // The URL is set to empty on every modify; only the handle, position and crop carry
            // the change.
            msg.SetURL("");
            msg.SetHandle(streamHandle);
            msg.SetPosition(windowPosition);
            msg.SetCrop(crop);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Modify");
            return (Status)response.Status;
        }

        /// <summary>
        /// Modifies a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="shoulddisplay">Specifies if we should display or hide the overlay</param>
        /// <param name="rightmargin">distance in pixels from the right edge of the cell for the rightmost edge of the overlay</param>
        /// <param name="textrgb">rgb values for the text overlay</param>
        /// <param name="bkgndrgb">rgb values for the background overlay</param>
        /// <param name="opacity">opacity of the background overlay</param>
        /// <param name="timeformat">Format type of the time stamp display</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoOverlay(uint streamHandle, bool shoulddisplay, int rightmargin, uint textrgb, uint bkgndrgb, float opacity, string timeformat)
        {
            LoggerSingleton.LogInfo("Tombstone Modifying Video Overlay");
            Status chk = this.CheckConnection("Modify Video Overlay");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"VideoOverlay Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoOverlayMsg msg = new VideoOverlayMsg(this._se.OutputStream, msgID);

            // Every overlay field is set on each call, so the caller must pass the full overlay
            // state, not just the parts that change.
            msg.SetDisplayStatus(shoulddisplay);
            msg.SetHandle(streamHandle);
            msg.SetBkgndOpacity(opacity);
            msg.SetBkgndRGB(bkgndrgb);
            msg.SetTextrgb(textrgb);
            msg.SetRightmargin(rightmargin);
            msg.SetTimeFormat(timeformat);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Overlay");
            return (Status)response.Status;
        }

        /// <summary>
        /// Deletes a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoDelete(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Deleting Video");
            Status chk = this.CheckConnection("Delete Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoDelete Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoDeleteMsg msg = new VideoDeleteMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Delete");
            return (Status)response.Status;
        }

        /// <summary>
        /// Plays a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="anchor">initial play anchor</param>
        /// <param name="initiate">initial play initiate</param>
        /// <param name="speed">The initial playback speed</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoPlay(uint streamHandle, long anchor, long initiate, double speed)
        {
            LoggerSingleton.LogInfo("Tombstone Playing Video");
            Status chk = this.CheckConnection("Play Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoPlay Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // Anchor, initiate and speed are forwarded unchanged, using the same fields that
            // videoAdd fills from its PlayState.
            PlayMsg msg = new PlayMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetAnchor(anchor);
            msg.SetInitiate(initiate);
            msg.SetSpeed(speed);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Play");
            return (Status)response.Status;
        }

        /// <summary>
        /// Pauses a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoPause(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Pausing Video");
            Status chk = this.CheckConnection("Pause Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoPause Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // Only the stream handle is sent; pausing carries no time values.
            PauseMsg msg = new PauseMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Pause");
            return (Status)response.Status;
        }

        public Status videoSetLowLatencyMode(uint streamHandle, bool lowLatency)
        {
            Status chk = this.CheckConnection("SetLowLatencyMode");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoSetLowLatencyMode {lowLatency}");
            uint msgID = this.GetNextMessageID();
            VideoSetLowLatencyModeMsg msg = new VideoSetLowLatencyModeMsg(this._se.OutputStream, msgID);

            msg.SetStreamHandle(streamHandle);
            msg.SetLowLatencyMode(lowLatency);
            var response = this.SendMessage(msg);
            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "VideoSetLowLatencyMode");

            return (Status)response.Status;
        }

        /// <summary>
        /// Gets info from a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code and the info.</returns>
        public VideoGetInfoResponse videoGetInfo(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone GetVideoInfo");
            Status chk = this.CheckConnection("Get Video Info");
            if (chk != Status.SUCCESS)
            {
                return new VideoGetInfoResponse(chk);
            }

            this.LogInfo($"videoGetInfo Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetVideoInfoMsg msg = new GetVideoInfoMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            // Video info gets a 6000 ms wait instead of the default 3000 ms; a timeout still
            // disconnects the socket inside SendMessage.
            var response = this.SendMessage(msg, 6 * 1000);

            if (response.Status != (int)Status.SUCCESS)
            {
                this.LogError($"Error In the Response Message for GetVideoInfo: {response.Status}, {msgID}");
                return new VideoGetInfoResponse((Status)response.Status);
            }

            // A SUCCESS status without VideoInfo becomes ERROR_BAD_GETINFO, so callers never
            // receive a success with empty fields.
            if (!response.HasVideoInfo)
            {
                this.LogError($"ODD - GetVideoInfo Returned successfully without VideoInfo.");
                return new VideoGetInfoResponse(Status.ERROR_BAD_GETINFO);
            }
                
            // The response combines VideoInfo fields with the reply's top-level LongIntValue,
            // which is not part of VideoInfo.
            VideoGetInfoResponse info = new VideoGetInfoResponse(
                (Status)response.Status,
                response.VideoInfo.Dims.Width,
                response.VideoInfo.Dims.Height,
                response.VideoInfo.FrameRate,
                response.LongIntValue,
                response.VideoInfo.Url,
                response.VideoInfo.Transport,
                response.VideoInfo.MulticastGroup,
                response.VideoInfo.ClientPortMin,
                response.VideoInfo.ClientPortMax,
                response.VideoInfo.Encoding,
                response.VideoInfo.EncodingProfile);

            this.LogInfo($"Successfully executed GetVideoInfo {info}");
            return info;
        }

        /// <summary>
        /// Gets video cell info from a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code and the video cell info.</returns>
        public VideoGetCellInfoResponse videoGetCellInfo(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone GetVideoCellInfo");
            Status chk = this.CheckConnection("Get Video Cell Info");
            if (chk != Status.SUCCESS)
            {
                return new VideoGetCellInfoResponse(chk);
            }

            this.LogInfo($"videoGetCellInfo Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetVideoCellInfoMsg msg = new GetVideoCellInfoMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            // Uses the same 6000 ms wait as videoGetInfo.
            var response = this.SendMessage(msg, 6 * 1000);

            if (response.Status != (int)Status.SUCCESS)
            {
                this.LogError($"Error In the Response Message for GetVideoCellInfo: {response.Status}, {msgID}");
                return new VideoGetCellInfoResponse((Status)response.Status);
            }

            // A SUCCESS status without the cell-change payload is reported as ERROR_BAD_GETINFO.
            if (!response.HasVideoCellChange)
            {
                this.LogError($"ODD - GetVideoCellInfo Returned successfully without the info.");
                return new VideoGetCellInfoResponse(Status.ERROR_BAD_GETINFO);
            }

            return new VideoGetCellInfoResponse((Status)response.Status, response.VideoCellChange);
        }

        /// <summary>
        /// Gets video stats from a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code and the video stats.</returns>
        public VideoStatsResponse videoGetStats(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone videoGetStats");
            Status chk = this.CheckConnection("Get Video Stats");
            if (chk != Status.SUCCESS)
            {
                return new VideoStatsResponse(chk);
            }

            this._logger?.AddInfoLogEntry($"{nameof(this.videoGetStats)} Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetVideoStatsMsg msg = new GetVideoStatsMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            var response = this.SendMessage(msg);

            // When the status is not SUCCESS, this method only logs and continues to the stats
            // check, so the result depends on whether the reply carries VideoStats.
            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error in {nameof(this.videoGetStats)} response: {response.Status}, {msgID}");
            }

            // A reply without VideoStats yields ERROR_BAD_GETINFO, whatever its status was.
            if (!response.HasVideoStats)
            {
                this._logger?.AddErrorLogEntry($"{nameof(this.videoGetStats)} returned successfully without stats.");
                return new VideoStatsResponse(Status.ERROR_BAD_GETINFO);
            }

            var stats = new VideoStatsResponse(
                (Status)response.Status,
                response.VideoStats.Bitrate,
                response.VideoStats.NumLostPackets,
                response.VideoStats.CurrentMode,
                response.VideoStats.RtxCount,
                response.VideoStats.IsGpuAccelerationEnabled,
                response.VideoStats.IsIFrameOnlyMode,
                response.VideoStats.DecodedFramerate,
                response.VideoStats.RenderedFramerate,
                response.VideoStats.VxdStartTimeInUSec,
                response.VideoStats.RtspConnectStartTimeInUSec,
                response.VideoStats.RtspCommStartTimeInUSec,
                response.VideoStats.RtspPlay1TimeInUSec,
                response.VideoStats.RtspPlay2TimeInUSec,
                response.VideoStats.FirstPacketTimeInUSec,
                response.VideoStats.FirstIFrameStartTimeInUSec,
                response.VideoStats.FirstIFrameEndTimeInUSec,
                response.VideoStats.FirstFrameTimeInUSec,
                response.VideoStats.PipelineLatencyInMSec,
                response.VideoStats.LateFramesRatio,
                response.VideoStats.AvgFrameLatenessInUSec);

            this._logger?.AddInfoLogEntry($"Successfully executed {nameof(this.videoGetStats)} {msgID}: {stats}");
            return stats;
        }

        /// <summary>
        /// Gets video stats from a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code and the video stats.</returns>
        public VideoSnapshotResponse videoSnapshot(uint streamHandle, uint width, uint height)
        {
            // Runs videoSnapshotAsync and waits up to 6000 ms. On timeout the token is cancelled,
            // which cancels the pending reply wait inside SendMessageAsync, and
            // ERROR_OPERATION_TIMEOUT is returned at once. Unlike SendMessage, this path does not
            // disconnect the socket.
            var tok = new CancellationTokenSource();
            var videoSnapshotTask = this.videoSnapshotAsync(tok.Token, streamHandle, width, height);
            VideoSnapshotResponse response = null;

            if (videoSnapshotTask.Wait(6 * 1000))
            {
                // Wait has already returned true, so Result does not block; a fault inside the
                // task would surface here wrapped in AggregateException.
                response = videoSnapshotTask.Result;
            }
            else
            {
                tok.Cancel();
                response = new VideoSnapshotResponse(Status.ERROR_OPERATION_TIMEOUT);
            }

            return response;
        }

        /// <summary>
        /// Asynchronously Query for a snapshot frame for the given stream. Unlike getVideoSnapshot,
        /// this allows you to cancel youre request with a given cancellationtoken.
        /// </summary>
        /// <param name="tok">break glass to cancel send async send callback</param>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code and the video stats.</returns>
        public async Task<VideoSnapshotResponse> videoSnapshotAsync(CancellationToken tok, uint streamHandle, uint width, uint height)
        {
            LoggerSingleton.LogInfo("Tombstone GetVideoSnapshot");
            Status chk = this.CheckConnection("VideoSnapshot");
            if (chk != Status.SUCCESS)
            {
                return new VideoSnapshotResponse(chk);
            }

            this._logger?.AddInfoLogEntry($"{nameof(this.videoSnapshot)} Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoSnapshotMsg msg = new VideoSnapshotMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetSize(new Vector2DSize(width, height));

            VideoSnapshotResponse response = null;

            try
            {
                // Cancellation makes SendMessageAsync return null instead of throwing, and null is
                // mapped to ERROR_OPERATION_TIMEOUT here.
                var message = await this.SendMessageAsync(tok, msg);
                if (message == null)
                {
                    return new VideoSnapshotResponse(Status.ERROR_OPERATION_TIMEOUT);
                }

                // The final status follows this order. A success with both Name and LongIntValue
                // gives the snapshot. A non-success keeps its own status. Finally, any reply
                // missing Name or LongIntValue is overwritten with ERROR_BAD_GETINFO, error
                // replies included.
                var status = (Status)message.Status;

                // Good cases
                if (status == Status.SUCCESS && message.HasName && message.HasLongIntValue)
                {
                    response = new VideoSnapshotResponse((Status)message.Status, message.Name, message.LongIntValue);
                    this._logger?.AddInfoLogEntry($"Successfully executed {nameof(this.videoSnapshot)} {msgID}: {message.Name}");
                }
                else if (status != Status.SUCCESS)
                {
                    this._logger?.AddErrorLogEntry(
                        $"Error in response for {nameof(this.videoSnapshot)}: {message.Status}, {msgID}");
                    response = new VideoSnapshotResponse(status);
                }

                // Bad case
                if (!message.HasName || !message.HasLongIntValue)
                {
                    this._logger?.AddErrorLogEntry($"ODD - videoSnapshot returned with missing data.");
                    response = new VideoSnapshotResponse(Status.ERROR_BAD_GETINFO);
                }
            }
            catch (AggregateException)
            {
                // Only AggregateException is caught here; other exceptions propagate to the code
                // awaiting this task.
                response = new VideoSnapshotResponse(Status.ERROR_BAD_GETINFO);
            }

            return response;
        }

        /// <summary>
        /// Steps a video stream forward 1 frame
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="anchor">the base time</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoStepForward(uint streamHandle, long anchor)
        {
            LoggerSingleton.LogInfo("Tombstone Stepping Video Forward");
            Status chk = this.CheckConnection("Step Video Forward");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoStepForward Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // Only the handle and an anchor time are sent for a single-frame step.
            VideoStepForwardMsg msg = new VideoStepForwardMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetAnchor(anchor);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Step Video Forward");
            return (Status)response.Status;
        }

        /// <summary>
        /// Steps a video stream backward 1 frame
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="anchor">the base time</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoStepBackward(uint streamHandle, long anchor)
        {
            LoggerSingleton.LogInfo("Tombstone Stepping Video Backward");
            Status chk = this.CheckConnection("Step Video Backward");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoStepBackward Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoStepBackwardMsg msg = new VideoStepBackwardMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetAnchor(anchor);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Step Video Backward");
            return (Status)response.Status;
        }

        /// <summary>
        /// Rotates a video stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="rotation">The rotation to use - must be a multiple of 90</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoRotate(uint streamHandle, int rotation)
        {
            LoggerSingleton.LogInfo("Tombstone Rotating Video");
            Status chk = this.CheckConnection("Rotate Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"VideoRotate Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoRotateMsg msg = new VideoRotateMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetRotation(rotation);
            // Besides the log entries, this command also writes a line to the console.
            Console.WriteLine($"Sending VideoRotate to handle {streamHandle} with rotation {rotation}");
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Rotate Video");
            return (Status)response.Status;
        }

        /// <summary>
        /// Queues up frames from stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="anchor">The base time</param>
        /// <param name="initiate">The time to play from</param>
        /// <param name="speed">The rate to play at 0 is the slowest</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoQueueFrames(uint streamHandle, long anchor, long initiate, double speed)
        {
            LoggerSingleton.LogInfo("Tombstone Queuing Video Frames");
            Status chk = this.CheckConnection("Queue Frames");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoQueueFrames Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // Carries the same handle, anchor, initiate and speed fields as videoPlay, in a
            // QueueFramesMsg.
            QueueFramesMsg msg = new QueueFramesMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetAnchor(anchor);
            msg.SetInitiate(initiate);
            msg.SetSpeed(speed);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Queue Frames");
            return (Status)response.Status;
        }

        /// <summary>
        /// Get the video resolution for a stream
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public Status getResolution(ref int width, ref int height)
        {
            LoggerSingleton.LogInfo("Tombstone getResolution");
            Status chk = this.CheckConnection("Get Video Resolution");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"getResolution Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetResolutionMsg msg = new GetResolutionMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for getResolution: {response.Status}, {msgID}");
            }
            else
            {
                // width and height are written only when a successful reply has dimensions;
                // otherwise the caller's values stay as they were.
                if (response.HasDims)
                {
                    width = response.Dims.Width;
                    height = response.Dims.Height;
                    this._logger?.AddInfoLogEntry($"Successfully executed getResolution {msgID}: {response.Dims.Width} x {response.Dims.Height}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"ODD - getResolution Returned successfully without the dimensions.");
                    return Status.ERROR_BAD_GETINFO;
                }
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// Get the current ID string for the stream
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        /// <param name="name">The output id name.</param>
        public Status getID(ref string name)
        {
            LoggerSingleton.LogInfo("Tombstone getID");
            Status chk = this.CheckConnection("Get ID");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"GetID Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetIDMsg msg = new GetIDMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for getID: {response.Status}, {msgID}");
            }
            else
            {
                // name is written only when a successful reply carries it; a success without it
                // becomes ERROR_BAD_GETINFO.
                if (response.HasName)
                {
                    name = response.Name;
                    this._logger?.AddInfoLogEntry($"Successfully executed getID {msgID}: {response.Name}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"ODD - getID Returned successfully without the name.");
                    return Status.ERROR_BAD_GETINFO;
                }
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// configures the NTP server
        /// </summary>
        /// <param name="ntp1">NTP Server 1</param>
        /// <param name="ntp2">NTP Server 2</param>
        /// <param name="ntp3">NTP Server 3</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status setNTPServers(string ntp1, string ntp2, string ntp3)
        {
            LoggerSingleton.LogInfo("Tombstone Set NTP Servers");
            Status chk = this.CheckConnection("Set NTP Server(s)");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"NTPServerSet Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            NTPServerSetMsg msg = new NTPServerSetMsg(this._se.OutputStream, msgID);
            // Server 1 is always sent. Servers 2 and 3 are sent only when non-empty, so passing ""
            // leaves those slots out of the message. A null ntp2 or ntp3 throws at its Length
            // test.
            msg.SetNTPServer(1, ntp1);

            if (ntp2.Length > 0)
            {
                msg.SetNTPServer(2, ntp2);
            }

            if (ntp3.Length > 0)
            {
                msg.SetNTPServer(3, ntp3);
            }

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Set NTP Server(s)");
            return (Status)response.Status;
        }

        /// <summary>
        /// configures the tombstone's time zone
        /// </summary>
        /// <param name="tz">time zone designation string</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status setTimeZone(string tz)
        {
            LoggerSingleton.LogInfo("Tombstone Set TimeZone");
            Status chk = this.CheckConnection("Set TimeZone");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"TimeZoneSet Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            TimeZoneSetMsg msg = new TimeZoneSetMsg(this._se.OutputStream, msgID);
            // The zone string is sent as given, with no local validation.
            msg.SetTimeZone(tz);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "TimeZone Set");
            return (Status)response.Status;
        }

        /// <summary>
        /// obtains system time from the stream
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        /// <param name="msec">milliseconds since Jan 1, 1970</param>
        public Status getSystemTime(ref long msec)
        {
            LoggerSingleton.LogInfo("Tombstone Get System Time");
            Status chk = this.CheckConnection("Get System Time");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"Get System Time Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetSysTimeMsg msg = new GetSysTimeMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for getSystemTime: {response.Status}, {msgID}");
            }
            else
            {
                // A success without LongIntValue leaves msec unchanged and still returns SUCCESS;
                // the log then shows the caller's original value.
                if (response.HasLongIntValue)
                {
                    msec = response.LongIntValue;
                }
                this._logger?.AddInfoLogEntry($"Successfully executed getSystemTime {msgID}: {msec}");
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// Gets the Status of the tombstone
        /// </summary>
        /// <param name="ts">Tombstone Status structure</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status getStatus(ref TombstoneStatus ts)
        {
            LoggerSingleton.LogInfo("Tombstone getStatus");
            Status chk = this.CheckConnection("Get Status");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"GetStatus Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetStatusMsg msg = new GetStatusMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);
            // responseStatus starts as the unit's status but can be replaced below by the version
            // check or by ERROR_BAD_GETINFO.
            var responseStatus = (Status)response.Status;

            if (responseStatus != Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for getStatus: {response.Status}, {msgID}");
            }
            else
            {
                if (response.HasTsstatus)
                {
                    // ts is filled field by field, so fields the reply does not cover keep the
                    // caller's values.
                    ts.LockStatus = response.Tsstatus.LockStatus; 
                    ts.LockOwner = response.Tsstatus.LockOwner;
                    ts.ConfigurationStatus = response.Tsstatus.ConfigurationStatus;
                    ts.LayerCount = response.Tsstatus.LayerCount;
                    ts.VideoStreamCount = response.Tsstatus.VideoStreamCount;
                    ts.AudioStreamCount = response.Tsstatus.AudioStreamCount;
                    ts.CPULoad = response.Tsstatus.CPULoad;
                    ts.DesktopConnected = response.Tsstatus.DesktopConnected;
                    ts.ApiVersion = response.Tsstatus.ApiVersion;
                    // The API version is checked partway through copying. An incompatible version
                    // makes the method return ERROR_INCOMPATIBLE_VERSION, yet ts is still filled
                    // completely; a compatible one also updates UsesFtps.
                    responseStatus = this.CheckCfgApiVersion(ts.ApiVersion);
                    ts.SysVersion = response.Tsstatus.SystemVersion;

                    // New lists are created on every successful call and replace any lists the
                    // caller passed in.
                    ts.LayerHandleList = new List<uint>(); 
                    ts.VideoHandleList = new List<uint>(); 
                    ts.AudioHandleList = new List<uint>();

                    for (int i = 0; i < response.Tsstatus.LayerIdsCount; i++)
                    {
                        ts.LayerHandleList.Add(response.Tsstatus.GetLayerIds(i));
                    }

                    for (int i = 0; i < response.Tsstatus.VideoIdsCount; i++)
                    {
                        ts.VideoHandleList.Add(response.Tsstatus.GetVideoIds(i));
                    }

                    for (int i = 0; i < response.Tsstatus.AudioIdsCount; i++)
                    {
                        ts.AudioHandleList.Add(response.Tsstatus.GetAudioIds(i));
                    }

                    this._logger?.AddInfoLogEntry($"Successfully executed getStatus {msgID}: {ts.LockOwner}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"ODD - getStatus Returned successfully without the status.");
                    responseStatus = Status.ERROR_BAD_GETINFO;
                }
            }

            return responseStatus;
        }

        /// <summary>
        /// Gets the snapshot from the tombstone
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        /// <param name="snapshotName">filename of the snapshot</param>
        public Status getSnapshot(ref string snapshotName)
        {
            LoggerSingleton.LogInfo("Tombstone getSnapshot");
            Status chk = this.CheckConnection("Get Snapshot");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"GetSnapshot Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetSnapshotMsg msg = new GetSnapshotMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for getSnapshot: {response.Status}, {msgID}");
            }
            else
            {
                if (response.HasName)
                {
                    snapshotName = response.Name;
                    this._logger?.AddInfoLogEntry($"Successfully executed getSnapshot {msgID} : filename = {snapshotName}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"ODD - getSnapshot Returned successfully without the snapshot filename.");
                    return Status.ERROR_BAD_GETINFO;
                }
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// Gets the Group State from the tombstone
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        /// <param name="tgs">Tombstone Group Status structure</param>
        public Status getGroupStatus(ref TombstoneGroupStatus tgs)
        {
            LoggerSingleton.LogInfo("Tombstone getGroupStatus");
            Status chk = this.CheckConnection("Get Group Status");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"GetGroupStatus Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetGroupStatusMsg msg = new GetGroupStatusMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for getGroupStatus: {response.Status}, {msgID}");
            }
            else
            {
                if (response.HasTsgroupstatus)
                {
                    // Only the group handle list is copied; a new list replaces any list tgs
                    // already held.
                    tgs.GroupHandleList = new List<uint>();

                    for (int i = 0; i < response.Tsgroupstatus.HandlesCount; i++)
                    {
                        tgs.GroupHandleList.Add(response.Tsgroupstatus.GetHandles(i));
                    }

                    this._logger?.AddInfoLogEntry($"Successfully executed getGroupStatus {msgID}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"ODD - getGroupStatus Returned successfully without the status.");
                    return Status.ERROR_BAD_GETINFO;
                }
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// Set specific stream above max display size to primary
        /// </summary>
        /// <param name="videoHandle">The handle of the stream</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoSetMaxToPrimary(uint videoHandle)
        {
            LoggerSingleton.LogInfo("Tombstone videoSetMaxToPrimary");
            Status chk = this.CheckConnection("Set Max to Primary");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoSetMaxToPrimary Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // The three SetMaxTo methods differ only in the message type; each sends a single
            // stream handle.
            VideoSetMaxToPrimaryMsg msg = new VideoSetMaxToPrimaryMsg(this._se.OutputStream, msgID);

            msg.SetHandle(videoHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "VideoSetMaxToSecondary message status");

            return (Status)response.Status;
        }

        /// <summary>
        /// Set specific stream above max display size to secondary
        /// </summary>
        /// <param name="videoHandle">The handle of the stream</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoSetMaxToSecondary(uint videoHandle)
        {
            LoggerSingleton.LogInfo("Tombstone videoSetMaxToSecondary");
            Status chk = this.CheckConnection("Set Max to Secondary");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoSetMaxToSecondary Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoSetMaxToSecondaryMsg msg = new VideoSetMaxToSecondaryMsg(this._se.OutputStream, msgID);

            msg.SetHandle(videoHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "VideoSetMaxToSecondary message status");

            return (Status)response.Status;
        }

        /// <summary>
        /// Set specific stream above max display size to IFrameOnly
        /// </summary>
        /// <param name="videoHandle">The handle of the stream</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status videoSetMaxToIFrame(uint videoHandle)
        {
            LoggerSingleton.LogInfo("Tombstone videoSetMaxToIFrame");
            Status chk = this.CheckConnection("Set Max to IFrame");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"videoSetMaxToIFrame Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            VideoSetMaxToIFrameMsg msg = new VideoSetMaxToIFrameMsg(this._se.OutputStream, msgID);

            msg.SetHandle(videoHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "VideoSetMaxToIFrame message status");

            return (Status)response.Status;
        }

        /// <summary>
        /// Adds a Graphic layer
        /// </summary>
        /// <param name="x">horizontal location of the layer</param>
        /// <param name="y">vertical location of the layer</param>
        /// <param name="width">width of the layer</param>
        /// <param name="height">height of the layer</param>
        /// <param name="layerHandle">Handle to identify the layer.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status layerAdd(int x, int y, int width, int height, ref uint layerHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Adding Graphic Layer");
            Status chk = this.CheckConnection("Add Layer");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"layerAdd Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            // build layer message
            uint msgID = this.GetNextMessageID();
            // Position and size reach the unit as two separate vectors built from the four
            // integers.
            LayerAddMsg msg = new Common.Messages.LayerAddMsg(this._se.OutputStream, msgID);
            msg.SetSize(new Common.Messages.Vector2DSize(width, height));
            msg.SetPosition(new Common.Messages.Vector2DSize(x, y));

            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for Add Layer: {response.Status}, {msgID}");
            }
            else
            {     
                if (response.HasHandle)
                {
                    // layerHandle is written only when a successful reply has a handle; otherwise
                    // the caller's value remains.
                    layerHandle = response.Handle;
                }
                else
                {
                    this._logger?.AddErrorLogEntry($"No Handle In the Response Message Layer Add: {msgID}");
                }
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// Deletes a graphics layer
        /// </summary>
        /// <param name="layerHandle">Handle to identify the layer.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status layerDelete(uint layerHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Deleting Graphic Layer");
            Status chk = this.CheckConnection("Delete Layer");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"layerDelete Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            LayerDeleteMsg msg = new LayerDeleteMsg(this._se.OutputStream, msgID);
            msg.SetHandle(layerHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Delete Layer");
            return (Status)response.Status;
        }

        /// <summary>
        /// Raise a layer along the z-axis independently of over on top of another layer
        /// </summary>
        /// <param name="layerHandle">Handle to identify the layer.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status raiseLayer(uint layerHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Raising Layer");
            Status chk = this.CheckConnection("Raise Layer");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"raiseLayer Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            // Raising a layer sends only its handle; the reply status is returned unchanged.
            LayerRaiseMsg msg = new LayerRaiseMsg(this._se.OutputStream, msgID);
            msg.SetHandle(layerHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Raise Layer");
            return (Status)response.Status;
        }


        public Status videoElementCtrl(uint handle, uint elementID, byte[] theBytes)
        {
            LoggerSingleton.LogInfo("Tombstone videoElementControl");

            // This command does not call CheckConnection, so it depends on connectReq having
            // created the socket. With a socket that exists but is not connected, SendMessageAsync
            // returns an ERROR_NOT_CONNECTED reply.
            uint msgID = this.GetNextMessageID();
            var msg = new VideoElementControlMsg(this._se.OutputStream, msgID);

            msg.SetHandle(handle);
            msg.SetBytes(Google.ProtocolBuffers.ByteString.CopyFrom(theBytes));
            // The byte count sent alongside the data is taken from the array's length.
            msg.SetLength((uint)theBytes.Length);
            msg.SetElementID(elementID);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "videoElementControl");
            return (Status)response.Status;
        }

        /// <summary>
        /// Sets a graphic on the specified layer
        /// </summary>
        /// <param name="x">horizontal location of the graphic</param>
        /// <param name="y">vertical location of the graphic</param>
        /// <param name="width">width of the graphic</param>
        /// <param name="height">height of the graphic</param>
        /// <param name="image">The byte array of the image.</param>
        /// <param name="layerHandle">Handle to identify the layer.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status graphicSet(int x, int y, int width, int height, byte[] image, uint layerHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Setting Graphic");
            Status chk = this.CheckConnection("Set Graphic");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"graphicSet Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            GraphicSetMsg msg = new GraphicSetMsg(this._se.OutputStream, msgID);
            msg.SetHandle(layerHandle);
            msg.SetSize(new Common.Messages.Vector2DSize(width, height));
            msg.SetPosition(new Common.Messages.Vector2DSize(x, y));
            // The image bytes are sent as given, with the position and size as separate vectors.
            msg.SetImage(Google.ProtocolBuffers.ByteString.CopyFrom(image));

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Graphic Set");
            return (Status)response.Status;
        }

        /// <summary>
        /// clears a graphic on the specified layer
        /// </summary>
        /// <param name="x">horizontal location of the cleared area</param>
        /// <param name="y">vertical location of the cleared area</param>
        /// <param name="width">width of the cleared area</param>
        /// <param name="height">height of the cleared area</param>
        /// <param name="layerHandle">Handle to identify the layer.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status graphicClear(int x, int y, int width, int height, uint layerHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Clearing Graphic");
            Status chk = this.CheckConnection("Clear Graphic");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"graphicClear Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            GraphicClearMsg msg = new GraphicClearMsg(this._se.OutputStream, msgID);
            msg.SetHandle(layerHandle);
            msg.SetSize(new Common.Messages.Vector2DSize(width, height));
            msg.SetPosition(new Common.Messages.Vector2DSize(x, y));

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Graphic Clear");
            return (Status)response.Status;
        }

        /// <summary>
        /// clears and then sets a graphic on the specified layer
        /// </summary>
        /// <param name="image">The byte array of the image.</param>
        /// <param name="layerHandle">Handle to identify the layer.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status graphicClearSet(int clearX, int clearY, int clearWidth, int clearHeight, int setX,
            int setY, int setWidth, int setHeight, byte[] image, uint layerHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Graphic Clear Set");
            Status chk = this.CheckConnection("ClearSet Graphic");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"graphicClearSet Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            GraphicClearSetMsg msg = new GraphicClearSetMsg(this._se.OutputStream, msgID);
            msg.SetHandle(layerHandle);
            // The clear rectangle and the set rectangle are independent, so one request can clear
            // one area and draw an image into another area on the same layer.
            msg.SetClearSize(new Common.Messages.Vector2DSize(clearWidth, clearHeight));
            msg.SetClearPosition(new Common.Messages.Vector2DSize(clearX, clearY));
            msg.SetSetSize(new Common.Messages.Vector2DSize(setWidth, setHeight));
            msg.SetSetPosition(new Common.Messages.Vector2DSize(setX, setY));
            msg.SetImage(Google.ProtocolBuffers.ByteString.CopyFrom(image));

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Graphic Clear Set");
            return (Status)response.Status;
        }


        public Status spinnerConfigure(int width, int height, byte[][] animationFrames, float frameRate)
        {
            LoggerSingleton.LogInfo($"Tombstone {nameof(this.spinnerConfigure)}");
            Status chk = this.CheckConnection($"Spinner Configure");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"{nameof(this.spinnerConfigure)} Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            var msg = new SpinnerConfigureMsg(this._se.OutputStream, msgID);
            // Frame size, all animation frames and the frame rate go in a single message.
            msg.SetFrameSize(width, height);
            msg.SetFrames(animationFrames);
            msg.SetRate(frameRate);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Spinner Configure");
            return (Status)response.Status;
        }

        public Status spinnerShow(uint streamHandle, bool isVisible)
        {
            LoggerSingleton.LogInfo($"Tombstone {nameof(this.spinnerShow)}");
            Status chk = this.CheckConnection($"Spinner Show");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry(
                $"{nameof(this.spinnerShow)} Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            // The stream handle and the visibility flag are the only fields of this request.
            var msg = new SpinnerShowMsg(this._se.OutputStream, msgID);
            msg.SetStreamHandle(streamHandle);
            msg.SetShow(isVisible);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Spinner Show");
            return (Status)response.Status;
        }



        /// <summary>
        /// Connects to Windows Remote Desktop Protocol Host
        /// </summary>
        /// <param name="port">The port of the Host to connect to</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status desktopConnect(ushort port)
        {
            // The shorter overloads fill in an empty IP and an empty password. An empty IP leaves
            // the address unset in the message, and an empty password sends no credentials.
            return this.desktopConnect("", port, "");
        }

        /// <summary>
        /// Connects to Windows Remote Desktop Protocol Host
        /// </summary>
        /// <param name="ip">The IP Address of the RDP host</param>
        /// <param name="port">The port of the RDP Host</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status desktopConnect(string ip, ushort port)
        {
            return this.desktopConnect(ip, port, "");
        }

        /// <summary>
        /// Connects to Windows Remote Desktop Protocol Host
        /// </summary>
        /// <param name="port">The port of the RDP host to connect to</param>
        /// <param name="password">The credentials to authenticate the RDP connection.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status desktopConnect(ushort port, string password)
        {
            return this.desktopConnect("", port, password);
        }

        /// <summary>
        /// Connects to Windows Remote Desktop Protocol Host
        /// </summary>
        /// <param name="ip">The IP address of the Host to connect to</param>
        /// <param name="port">The port of the Host to connect to</param>
        /// <param name="password">The credentials to authenticate the RDP connection.</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status desktopConnect(string ip, ushort port, string password)
        {
            LoggerSingleton.LogInfo("Tombstone Desktop Connect");
            Status chk = this.CheckConnection("Desktop Connect");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"desktopConnect Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            DesktopConnectMsg msg = new DesktopConnectMsg(this._se.OutputStream, msgID);
            // A null ip or password throws at its Length test.
            if (ip.Length > 0)
            {
                msg.SetIpAddress(ip);
            }

            msg.SetPort(port);

            ResponseMsg response;

            if (password.Length > 0)
            {
                this._logger?.AddInfoLogEntry($"desktopConnect is using authentication");
                // Unlike videoAdd, the whole password goes to the native helper in one call and
                // always produces a 16-byte value, whatever its length.
                byte[] blowfishBytes = this.GetBlowfishBytesFromString(password);
                msg.SetPassword(Google.ProtocolBuffers.ByteString.CopyFrom(blowfishBytes));
            }

            response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Desktop Connect");
            return (Status)response.Status;
        }

        /// <summary>
        /// Transmit a password for securing FTP communications
        /// </summary>
        /// <param name="password">The FTP server password to transmit</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status FtpSetPassword(string password)
        {
            LoggerSingleton.LogInfo("Tombstone FTP Set Password");
            Status chk = this.CheckConnection("FTP Set Password");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            // Check password
            if (string.IsNullOrWhiteSpace(password))
            {
                // Checking here, before GetBlowfishBytesFromString, returns ERROR_INVALID_ARG
                // instead of letting that helper throw on the same input.
                this._logger.AddErrorLogEntry("FTP Set Password must be called with a non-zero length, non-whitespace value");
                return Status.ERROR_INVALID_ARG;
            }

            try
            {
                byte[] blowfishBytes = this.GetBlowfishBytesFromString(password);

                this._logger.AddInfoLogEntry($"FTP Set Password Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

                uint msgID = this.GetNextMessageID();
                FtpSetPasswordMsg msg = new FtpSetPasswordMsg(this._se.OutputStream, msgID);
                msg.SetPassword(Google.ProtocolBuffers.ByteString.CopyFrom(blowfishBytes));
                var response = this.SendMessage(msg);
                this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "");
                return (Status)response.Status;
            }
            catch (Exception)
            {
                // Any exception from encoding, building or sending is reported as
                // ERROR_INVALID_ARG, not only problems with the password itself.
                this._logger.AddInfoLogEntry("FTP Set Password, invalid password string");
                return Status.ERROR_INVALID_ARG;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance of Tucson is using
        /// FTPS to talk to the tombstone, or FTP (API V2).
        /// </summary>
        public bool UsesFtps { get; private set; } = false;
        


        /// <summary>
        /// Disconnects from a Windows Remote Desktop Host
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status desktopDisconnect()
        {
            LoggerSingleton.LogInfo("Tombstone Desktop Disconnect");
            Status chk = this.CheckConnection("Desktop Disconnect");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"desktopDisconnect Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            uint msgID = this.GetNextMessageID();
            // No fields are set beyond the message ID; the request has no parameters.
            DesktopDisconnectMsg msg = new DesktopDisconnectMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Desktop Disconnect");
            return (Status)response.Status;
        }

        /// <summary>
        /// Adds a Video Stream to the current Video Group
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status groupVideoAdd(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Adding Video to Group");
            Status chk = this.CheckConnection("Group Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // One message class covers single add and delete; the CmdType passed to it selects the
            // operation.
            GroupModificationMsg msg = new GroupModificationMsg(this._se.OutputStream, msgID, CmdType.GROUPVIDEOADD);
            msg.SetHandle(streamHandle);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Add");
            return (Status)response.Status;
        }

        public Status groupVideoDelete(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Deleting Video from Group");
            Status chk = this.CheckConnection("Delete Group Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupModificationMsg msg = new GroupModificationMsg(this._se.OutputStream, msgID, CmdType.GROUPVIDEODELETE);
            msg.SetHandle(streamHandle);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Delete");
            return (Status)response.Status;
        }

        public Status groupVideoAdd(List<uint> streamHandles)
        {
            LoggerSingleton.LogInfo("Tombstone Adding Video to Group");
            Status chk = this.CheckConnection("Group Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // The list variants send all handles in one request; the list is passed to the message
            // as given.
            GroupModificationMultiMsg msg = new GroupModificationMultiMsg(this._se.OutputStream, msgID, CmdType.GROUPVIDEOADDMULTI);
            msg.SetHandles(streamHandles);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Add");
            return (Status)response.Status;
        }

        public Status groupVideoDelete(List<uint> streamHandles)
        {
            LoggerSingleton.LogInfo("Tombstone Deleting Multiple Videos from Group");
            Status chk = this.CheckConnection("Delete Multiple Group Videos");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupModificationMultiMsg msg = new GroupModificationMultiMsg(this._se.OutputStream, msgID, CmdType.GROUPVIDEODELETEMULTI);
            msg.SetHandles(streamHandles);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Multiple Group Delete");
            return (Status)response.Status;
        }

        public Status groupVideoAddAll()
        {
            LoggerSingleton.LogInfo("Tombstone Adding All Videos to Group");
            Status chk = this.CheckConnection("Add All Group Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // The All variants carry no handles; the command type alone selects the operation.
            GroupModificationAllMsg msg = new GroupModificationAllMsg(this._se.OutputStream, msgID, CmdType.GROUPVIDEOADDALL);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Add All");
            return (Status)response.Status;
        }

        public Status groupVideoDeleteAll()
        {
            LoggerSingleton.LogInfo("Tombstone Deleting All Videos from Group");
            Status chk = this.CheckConnection("Delete All Group Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupModificationAllMsg msg = new GroupModificationAllMsg(this._se.OutputStream, msgID, CmdType.GROUPVIDEODELETEALL);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Delete All");
            return (Status)response.Status;
        }

        /// <summary>
        /// Plays all videos in the Video Group
        /// </summary>
        /// <param name="anchor">The starting point of the group</param>
        /// <param name="initiate">The point where playback sohuld come to life</param>
        /// <param name="speed">The playback speed for the group</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status groupVideoPlay(long anchor, long initiate, double speed)
        {
            LoggerSingleton.LogInfo("Tombstone Play Video Group");
            Status chk = this.CheckConnection("Play Video Group");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupPlayMsg msg = new GroupPlayMsg(this._se.OutputStream, msgID);

            // Group commands take no handle; anchor, initiate and speed apply to the whole video
            // group.
            msg.SetAnchor(anchor);
            msg.SetInitiate(initiate);
            msg.SetSpeed(speed);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Play");
            return (Status)response.Status;
        }

        /// <summary>
        /// Pauses all videos in the Video Group
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status groupVideoPause()
        {
            LoggerSingleton.LogInfo("Tombstone Pausing Video Group");
            Status chk = this.CheckConnection("Pause Video Group");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupPauseMsg msg = new GroupPauseMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Pause");
            return (Status)response.Status;
        }

        /// <summary>
        /// Steps a video stream forward 1 frame
        /// </summary>
        /// <param name="anchor">the time to step forward from</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status groupVideoStepForward(long anchor)
        {
            LoggerSingleton.LogInfo("Tombstone Stepping Forward Video Group");
            Status chk = this.CheckConnection("Step Forward Video Group");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupVideoStepForwardMsg msg = new GroupVideoStepForwardMsg(this._se.OutputStream, msgID);

            msg.SetAnchor(anchor);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Step Forward");
            return (Status)response.Status;
        }

        /// <summary>
        /// Steps a video stream backward 1 frame
        /// </summary>
        /// <param name="anchor">The time to step backward from</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status groupVideoStepBackward(long anchor)
        {
            LoggerSingleton.LogInfo("Tombstone Stepping Backward Video Group");
            Status chk = this.CheckConnection("Step Backward Video Group");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GroupVideoStepBackwardMsg msg = new GroupVideoStepBackwardMsg(this._se.OutputStream, msgID);

            msg.SetAnchor(anchor);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Video Group Step Backward");
            return (Status)response.Status;
        }

        /// <summary>
        /// Reboots the system
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status Reboot()
        {
            LoggerSingleton.LogInfo("Tombstone Rebooting ...");
            Status chk = this.CheckConnection("Reboot");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            RebootMsg msg = new RebootMsg(this._se.OutputStream, msgID);
            var response = this.SendMessage(msg);

            // Reboot reports SUCCESS whenever the connection check passed, whatever status the
            // reply carried; that status is only logged. A reply wait that times out still
            // disconnects the socket inside SendMessage.
            var rV = Status.SUCCESS;
            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Reboot");

            return rV;
        }

        /// <summary>
        /// Request the Tombstone to download the install file
        /// </summary>
        /// <param name="checksum">The checksum to compare against</param>
        /// <param name="file">The file to download</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status FileDownload(ref string checksum, ref string file)
        {
            LoggerSingleton.LogInfo("Tombstone requesting file download ");
            Status chk = this.CheckConnection("Send Download Message");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // checksum and file are passed by ref but only read; neither is written back.
            FileDownloadMsg msg = new FileDownloadMsg(this._se.OutputStream, msgID);

            msg.SetChecksum(checksum);
            msg.SetFilename(file);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "File Download");
            return (Status)response.Status;
        }

        /// <summary>
        /// Request the Tombstone to install a "downloaded" file
        /// </summary>
        /// <param name="file">The file to install</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status FileInstall(ref string file)
        {
            LoggerSingleton.LogInfo("Tombstone Installing a file");
            Status chk = this.CheckConnection("Send Install File Message");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // file is passed by ref but only read, never written back.
            FileInstallMsg msg = new FileInstallMsg(this._se.OutputStream, msgID);

            msg.SetFilename(file);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "File Install");
            return (Status)response.Status;
        }

        /// <summary>
        /// Request the Tombstone to verify the install of a file
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status InstallValidate()
        {
            LoggerSingleton.LogInfo("Tombstone Validating a file install");
            Status chk = this.CheckConnection("Validate Install");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            InstallValidateMsg msg = new InstallValidateMsg(this._se.OutputStream, msgID);

            Status rV;

            var response = this.SendMessage(msg);

            // Both branches end with the reply's status, so the result is the unit's code; the
            // branch only adds logging.
            if (response.Status != (int)Status.SUCCESS)
            {
                rV = (Status)response.Status;
            }
            else
            {
                rV = Status.SUCCESS;
            }

            this.PrintSimpleResponseStatus(msgID, rV, "Install Validate");
            return rV;
        }

        /// <summary>
        /// Request the Tombstone to restore default values
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status RestoreDefaults()
        {
            LoggerSingleton.LogInfo("Tombstone restoring defaults -- forgetting persistent settings");
            Status chk = this.CheckConnection("Restore Defaults");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            RestoreDefaultsMsg msg = new RestoreDefaultsMsg(this._se.OutputStream, msgID);

            Status rV;

            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                rV = (Status)response.Status;
            }
            else
            {
                rV = Status.SUCCESS;
            }

            this.PrintSimpleResponseStatus(msgID, rV, "Restore Defaults");
            return rV;
        }

        /// <summary>
        /// Requests the Tombstone provide the latest System Log
        /// </summary>
        /// <param name="filename">passed in filename for the log</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status GetSyslog(ref string filename)
        {
            Status chk = this.CheckConnection("Get Syslog");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            GetSyslogMsg msg = new GetSyslogMsg(this._se.OutputStream, msgID);

            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for GetSyslog: {response.Status}, {msgID}");
            }
            else
            {
                // filename is written only when a successful reply carries a name; a success
                // without it becomes ERROR_BAD_GETINFO.
                if (response.HasName)
                {
                    filename = response.Name;
                    this._logger?.AddInfoLogEntry($"Successfully executed GetSyslog {msgID}: {filename}");
                }
                else
                {
                    _logger?.AddErrorLogEntry($"ODD - GetSyslog Returned successfully without the syslog name.");
                    return Status.ERROR_BAD_GETINFO;
                }
            }

            return (Status)response.Status;
        }

        /// <summary>
        /// Requests a Tombstone to place a marker in the system log
        /// </summary>
        /// <returns>Status code indicating success or fail.</returns>
        public Status MarkSyslog()
        {
            // The empty tag means no custom text is attached to the mark.
            return this.MarkSyslog("");
        }

        /// <summary>
        /// Request that tombstone embed a custom string message in the tombstone syslog
        /// </summary>
        /// <param name="customMark">user specified string to include in the syslog</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status MarkSyslog(string customMark)
        {
            LoggerSingleton.LogInfo("Tombstone marking syslog");
            Status chk = this.CheckConnection("Mark Syslog");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            MarkSyslogMsg msg = new MarkSyslogMsg(this._se.OutputStream, msgID);
            // Only a non-empty mark is logged and attached; a null mark throws at the Length test.
            if (customMark.Length > 0)
            {
                this._logger?.AddInfoLogEntry($"Adding custom user message to mark: {customMark}");
                msg.SetTag(customMark);
            }

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Restore Defaults");
            return (Status)response.Status;
        }

        /// <summary>
        /// Requests a Tombstone to Notify Tucson that a device has started or stopped moving.
        /// </summary>
        /// <param name="streamHandle">The stream handle.</param>
        /// <param name="started">
        /// The notification. <c>true</c> if the PTZ started moving, <c>false</c> if PTZ stopped moving. </param>
        /// <param name="eventTimeInMSec">Time when the PTZ event should be considered to have happened.</param>
        /// <returns>
        /// Status code indicating success or fail.
        /// </returns>
        public Status NotifyPtzStartedOrStopped(uint streamHandle, bool started, long eventTimeInMSec)
        {
            LoggerSingleton.LogInfo("Ptz started or stopped");
            Status chk = this.CheckConnection("NotifyPtzStartedOrStopped");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // The stream handle, motion flag and event time in milliseconds are sent as given.
            PtzNotificationMsg msg = new PtzNotificationMsg(this._se.OutputStream, msgID);
            msg.SetStreamHandle(streamHandle);
            msg.SetInMotion(started);
            msg.SetEventTimeInMSec(eventTimeInMSec);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "NotifyPtzStartedOrStopped");
            return (Status)response.Status;
        }

        /// <summary>
        /// Method to add audio
        /// </summary>
        /// <param name="url">The url for the audio stream</param>
        /// <param name="playState">The inital playstate for the audio clip (ie initial play/pause state)</param>
        /// <param name="forceTcp">Should the stream be forced to use TCP instead of UDP</param>
        /// <returns>The process add response</returns>
        public ProcessAddResponse audioAdd(string url, global::Common.PlayState playState, bool forceTcp)
        {
            // The speed check runs before the connection check, so any speed other than exactly
            // 1.0 throws, even when the unit is not connected.
            if (playState.Speed != 1.0d)
            {
                throw new ArgumentOutOfRangeException(nameof(playState.Speed), "Only 1.0 speed is supported");
            }

            uint handle = 0;
            // Audio always uses the pipeline template named "default"; callers cannot choose
            // another one.
            PipelineTemplate pipeline = PipelineTemplate.getPipelineTemplateObject("default");
            LoggerSingleton.LogInfo("Tombstone Adding Audio");
            Status chk = this.CheckConnection("Add Audio");

            if (chk != Status.SUCCESS)
            {
                return new ProcessAddResponse(chk);
            }

            this._logger?.AddInfoLogEntry($"AudioAdd Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");

            // build audio message
            uint msgID = this.GetNextMessageID();
            AudioAddMsg msg = new AudioAddMsg(this._se.OutputStream, msgID);

            msg.SetAnchor(playState.Anchor);
            msg.SetInitiate(playState.Initiate);
            msg.SetSpeed(playState.Speed);
            msg.SetURL(url);
            msg.SetForceTcp(forceTcp);
            msg.SetXmlPipeline(pipeline.getXMLString());

            ResponseMsg response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Audio Response Message Audio Add: {response.Status}");
            }
            else
            {
                if (response.HasHandle)
                {
                    handle = response.Handle;
                    this._logger?.AddInfoLogEntry($"Handle {handle} In the Audio Response Message Audio Add from Tombstone {this._dest}");
                }
                else
                {
                    this._logger?.AddErrorLogEntry($"No Handle In the Audio Response Message Audio Add");
                }
            }

            return new ProcessAddResponse((Status)response.Status, handle);
        }


        /// <summary>
        /// Deletes a audio stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status audioDelete(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Deleting Audio");
            Status chk = this.CheckConnection("Delete Audio");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"audioDelete Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            AudioDeleteMsg msg = new AudioDeleteMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Audio Delete");
            return (Status)response.Status;
        }


        /// <summary>
        /// Plays a audio stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <param name="anchor">initial play anchor</param>
        /// <param name="initiate">initial play initiate</param>
        /// <param name="speed">The initial playback speed</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status audioPlay(uint streamHandle, long anchor, long initiate, double speed)
        {
            LoggerSingleton.LogInfo("Tombstone Playing Audio");
            Status chk = this.CheckConnection("Play Audio");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"audioPlay Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            // Handle, anchor, initiate and speed are forwarded unchanged; unlike audioAdd, no
            // speed check is made here.
            AudioPlayMsg msg = new AudioPlayMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);
            msg.SetAnchor(anchor);
            msg.SetInitiate(initiate);
            msg.SetSpeed(speed);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Audio Play");
            return (Status)response.Status;
        }


        /// <summary>
        /// Pauses a audio stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status audioPause(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone Pausing Audio");
            Status chk = this.CheckConnection("Pause Audio");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"audioPause Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            AudioPauseMsg msg = new AudioPauseMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Audio Pause");
            return (Status)response.Status;
        }

        /// <summary>
        /// Gets info from a audio stream
        /// </summary>
        /// <param name="streamHandle">The Handle to refer to this stream with</param>
        /// <returns>Status code and the info.</returns>
        public AudioGetInfoResponse audioGetInfo(uint streamHandle)
        {
            LoggerSingleton.LogInfo("Tombstone GetAudioInfo");
            Status chk = this.CheckConnection("Get Audio Info");
            if (chk != Status.SUCCESS)
            {
                return new AudioGetInfoResponse(chk);
            }

            this.LogInfo($"audioGetInfo Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            GetAudioInfoMsg msg = new GetAudioInfoMsg(this._se.OutputStream, msgID);

            msg.SetHandle(streamHandle);

            var response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this.LogError($"Error In the Response Message for GetAudioInfo: {response.Status}, {msgID}");
                return new AudioGetInfoResponse((Status)response.Status);
            }

            // A missing sample rate or last-frame time is logged and returned as 0, and the
            // reply's SUCCESS status is kept.
            float sampleRate = 0.0f;
            if (response.HasSingleValue)
            {
                sampleRate = response.SingleValue;
            }
            else
            {
                this.LogError($"ODD - GetAudioInfo Returned successfully without the sample rate.");
            }

            long lastFrameTime = 0;
            if (response.HasLongIntValue)
            {
                lastFrameTime = response.LongIntValue;
            }
            else
            {
                this.LogError($"ODD - GetAudioInfo Returned successfully without the last frame time.");
            }

            this.LogInfo($"Successfully executed GetAudioInfo {msgID}: {sampleRate} sample-rate @ time {lastFrameTime}");

            return new AudioGetInfoResponse((Status)response.Status, sampleRate, lastFrameTime);
        }

        #region Helpers

        /// <summary>
        /// The two failures are kept apart: ERROR_NO_SOCKET before connectReq has ever run, and
        /// ERROR_NOT_CONNECTED when a socket exists but is not connected.
        /// </summary>
        private Status CheckConnection(string commandName)
        {
            if (this._se == null)
            {
                this._logger?.AddErrorLogEntry($"Can't {commandName} Tombstone - No Socket");
                return Status.ERROR_NO_SOCKET;
            }

            if (!this._se.IsConnected)
            {
                this._logger?.AddErrorLogEntry($"Can't {commandName} Tombstone - Socket Not Connected");
                return Status.ERROR_NOT_CONNECTED;
            }

            return Status.SUCCESS;
        }

        private uint GetNextMessageID()
        {
            // Post-increment returns the current value and then advances the counter; uint
            // arithmetic is unchecked by default in C#, so the value would wrap to 0 after
            // uint.MaxValue.
            return this._messageID++;
        }

        /// <summary>
        /// Registers a waiter for msgID under the tracker lock, so the data thread can complete it.
        /// A duplicate ID replaces the older waiter with a new one, and the earlier waiter can no
        /// longer be reached through the tracker.
        /// </summary>
        private TaskCompletionSource<ResponseMsg> AddReceiveEvent(uint msgID)
        {
            lock (_responseTracker)
            {
                if (_responseTracker.ContainsKey(msgID))
                {
                    _responseTracker[msgID] = new TaskCompletionSource<ResponseMsg>();
                }
                else
                {
                    _responseTracker.Add(msgID, new TaskCompletionSource<ResponseMsg>());
                }

                return _responseTracker[msgID];
            }
        }

        /// <summary>
        /// Called after each request finishes, fails or is cancelled, so the tracker holds only
        /// requests still in flight; IDs that are not present are ignored.
        /// </summary>
        private void RemoveReceiveEvent(uint msgID)
        {
            lock (_responseTracker)
            {
                if (_responseTracker.ContainsKey(msgID))
                {
                    _responseTracker.Remove(msgID);
                }
            }
        }

        /// <summary>
        /// Routes one parsed reply. A reply whose MsgId has a registered waiter completes that
        /// waiter and goes no further. Any other reply is treated as unsolicited and handled by
        /// command type: events and errors go to the listener through the broadcaster queues, LOCK
        /// and UNLOCK replies raise locked and unlocked notifications, keep-alive replies are only
        /// logged, and unknown types are logged as unexpected. The lookup and routing run under the
        /// tracker lock.
        /// </summary>
        private void HandleResponse(ResponseMsg rm)
        {
            _logger?.AddVerboseLogEntry($"Command Response ID {rm.MsgId} {rm.Cmd} received with status {rm.Status}");

            if (rm == null)
            {
                _logger?.AddErrorLogEntry($"null response.");
                return;
            }

            // A reply without an ID cannot be matched to a request, so it is dropped after
            // logging.
            if (!rm.HasMsgId)
            {
                _logger?.AddErrorLogEntry($"Returned response message missing ID");
                return;
            }

            lock (_responseTracker)
            {

                // A missing handle defaults to uint.MaxValue and a missing name to the empty
                // string before either is passed on with an event.
                var handle = rm.HasHandle ? rm.Handle : uint.MaxValue;
                var name = rm.HasName ? rm.Name : string.Empty;

                if (_responseTracker.ContainsKey(rm.MsgId))
                {
                    // SetResult hands the reply to the task awaited in SendMessageAsync; the entry
                    // itself is removed later by RemoveReceiveEvent on the sending side.
                    _responseTracker[rm.MsgId].SetResult(rm);

                    this._logger?.AddVerboseLogEntry(
                        $"Tracked Response ID {rm.MsgId} event arrived has been triggered({rm.Cmd}: {rm.Status}");
                    return;
                }

                // Only replies that no request is waiting for reach this switch, including replies
                // that arrive after their request timed out and its waiter was removed.
                switch (rm.Cmd)
                {

                    //This is an unhandled event: This is also the only way to receive an aynchronous event message packet
                    case CmdType.TSEVENT:
                        this._logger?.AddErrorLogEntry($"Error: received status {rm.Status} for handle {handle}  from Tombstone {this._dest}");
                        if (this._eventListener != null)
                        {
                            // For general unit events, the reply's Status field is read as an
                            // Error code.
                            this._evtBroadcaster.QueueError(this._eventListener, name, (Error)rm.Status, handle);
                        }

                        break;

                    //This is an unhandled event: This is also the only way to receive an aynchronous event message packet
                    case CmdType.TSLAYEREVENT:
                        this._logger?.AddVerboseLogEntry($"Event: received status {rm.Status} for handle {handle}");
                        if (this._eventListener != null)
                        {
                            // For layer events, the Status field is read as an Event value.
                            this._evtBroadcaster.QueueEvent(this._eventListener, name, (Event)rm.Status, handle);
                        }

                        break;

                    case CmdType.TSVIDEOEVENT:
                        this._logger?.AddVerboseLogEntry($"Video Event: received status {rm.Status} for handle {handle} from Tombstone {this._dest}");
                        if (this._eventListener != null)
                        {
                            // Three video event kinds need a payload field and are dropped with an
                            // error log when it is missing. Line-counter updates are forwarded
                            // with their ID list as it is, and any other status goes out as a
                            // plain VideoEvent.
                            if (rm.Status == (int)VideoEvent.CELL_CHANGE)
                            {
                                if (rm.HasVideoCellChange)
                                {
                                    this._evtBroadcaster.QueueVideoCellEvent(this._eventListener, name, handle, rm.VideoCellChange);
                                }
                                else
                                {
                                    _logger?.AddErrorLogEntry($"Video Error: received status {rm.Status} for handle {handle}");
                                }
                            }
                            else if (rm.Status == (int)VideoEvent.TIMESTAMP_CHANGE)
                            {
                                if (rm.HasTimestamp)
                                {
                                    this._evtBroadcaster.QueueTimestampEvent(this._eventListener, handle, rm.Timestamp.TimeInMs);
                                }
                                else
                                {
                                    _logger?.AddErrorLogEntry($"Video Error: received status {rm.Status} for handle {handle}");
                                }
                            }
                            else if (rm.Status == (int)VideoEvent.BUFFERING_UPDATE)
                            {
                                if (rm.HasBuffering)
                                {
                                    this._evtBroadcaster.QueueBufferingEvent(
                                        this._eventListener,
                                        handle,
                                        rm.Buffering.TimeInMs,
                                        rm.Buffering.PercentFull,
                                        rm.Buffering.SelfBlocked);
                                }
                                else
                                {
                                    _logger?.AddErrorLogEntry($"Video Error: received status {rm.Status} for handle {handle}");
                                }
                            }
                            else if (rm.Status == (int)VideoEvent.LINE_COUNTERS_UPDATE)
                            {
                                // The line counter IDs come from a repeated field and are
                                // forwarded without a presence check.
                                this._evtBroadcaster.QueueLineCounterEvent(this._eventListener, handle, rm.LineCounterIdsList);
                            }
                            else
                            {
                                this._evtBroadcaster.QueueVideoEvent(this._eventListener, name, (VideoEvent)rm.Status, handle);
                            }
                        }

                        break;

                    case CmdType.TSVXDERROR:
                        this._logger?.AddErrorLogEntry($"Video Error: received status {rm.Status} for handle {handle} from Tombstone {this._dest}");

                        // When detailed error info is present, it drives a per-kind notification
                        // below; without it, only the generic QueueVxdError is sent.
                        if (rm.HasErrorInfo)
                        {
                            this._logger?.AddErrorLogEntry($"Error Code: {rm.ErrorInfo.ErrorCode}, len {rm.ErrorInfo.DebugInfo.Length}, {rm.ErrorInfo.RequestMessage.Length}, {rm.ErrorInfo.ResponseMessage.Length}");
                            if (rm.ErrorInfo.HasDebugInfo && rm.ErrorInfo.DebugInfo.Length > 0)
                            {
                                this._logger?.AddErrorLogEntry($"Debug Info: {rm.ErrorInfo.DebugInfo}");
                            }

                            if (rm.ErrorInfo.HasRequestMessage && rm.ErrorInfo.RequestMessage.Length > 0)
                            {
                                this._logger?.AddErrorLogEntry($"Request Message: {rm.ErrorInfo.RequestMessage}");
                            }

                            if (rm.ErrorInfo.HasResponseMessage && rm.ErrorInfo.ResponseMessage.Length > 0)
                            {
                                this._logger?.AddErrorLogEntry($"Response Message: {rm.ErrorInfo.ResponseMessage}");
                            }

                            if (this._eventListener != null)
                            {
                                // With error info present, VXDERR_INTERNAL and any unlisted code
                                // are logged only and produce no listener notification.
                                switch ((VxdError)rm.Status)
                                {
                                    case VxdError.VXDERR_INTERNAL:
                                        break;
                                    case VxdError.VXDERR_RTSPCALL:
                                        {
                                            // RTSP and HTTP errors go through helpers that decide
                                            // whether ErrorCode is passed on as a protocol status
                                            // code.
                                            RtspError err = this.GetRtspError(rm.ErrorInfo);
                                            this._evtBroadcaster.QueueVxdRtspError(this._eventListener, handle, err);
                                            break;
                                        }

                                    case VxdError.VXDERR_HTTP:
                                        {
                                            HttpError err = this.GetHttpError(rm.ErrorInfo);
                                            this._evtBroadcaster.QueueVxdHttpError(this._eventListener, handle, err);
                                            break;
                                        }

                                    case VxdError.VXDERR_STREAM:
                                        this._evtBroadcaster.QueueVxdStreamError(this._eventListener, handle, new StreamError(rm.ErrorInfo));
                                        break;

                                    case VxdError.VXDERR_FILEIO:
                                        this._evtBroadcaster.QueueVxdFileIOError(this._eventListener, handle, new FileIOError(rm.ErrorInfo));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            if (this._eventListener != null)
                            {
                                this._evtBroadcaster.QueueVxdError(this._eventListener, name, (VxdError)rm.Status, handle);
                            }
                        }

                        break;

                    case CmdType.TSAUDIOEVENT:
                        this._logger?.AddVerboseLogEntry($"Audio Event: received status {rm.Status} for handle {handle}");
                        if (this._eventListener != null)
                        {
                            this._evtBroadcaster.QueueAudioEvent(this._eventListener, name, (AudioEvent)rm.Status, handle);
                        }

                        break;

                    //This is part of the lock asynchronous event.
                    case CmdType.LOCK:
                        this._logger?.AddInfoLogEntry($"Tombstone {this._dest} Asynchronous Lock: {rm.Status}, Version {rm.Value}");
                        // A LOCK reply that reaches this point had no waiting request, for example
                        // after Lock timed out. A successful one still notifies the listener and
                        // runs the version check, which updates UsesFtps or queues an
                        // incompatibility error; a failed one is only logged.
                        if (rm.Status == (int)Status.SUCCESS)
                        {
                            if (this._eventListener != null)
                            {
                                this._evtBroadcaster.QueueLocked(this._eventListener, this._dest);
                            }

                            if (rm.HasValue)
                            {
                                this.CheckCfgApiVersion(rm.Value);
                            }
                        }

                        break;

                    //These shouldn't happen, lock is a blocking call. This is an unhandled event. Asynchronous Unlock
                    case CmdType.UNLOCK:
                        this._logger?.AddInfoLogEntry($"Tombstone {this._dest} Asynchronous UnLock: {rm.Status}");
                        // An unsolicited UNLOCK notifies the listener whatever its status.
                        if (this._eventListener != null)
                        {
                            this._evtBroadcaster.QueueUnlocked(this._eventListener, this._dest);
                        }

                        break;

                    case CmdType.KEEP:
                        // Keep-alive replies arrive here because SendKeepAlive registers no
                        // waiter.
                        this._logger?.AddVerboseLogEntry($"Tombstone KEEP Alive: {rm.Status}");
                        break;

                    //This shouldn't happen unless this API asked for a status. This is an unhandled event. Asynchronous status
                    case CmdType.GETSTATUS:
                        StringBuilder logBuilder = new StringBuilder();
                        logBuilder.AppendLine("Asynchronous Status Message Received");
                        logBuilder.AppendLine();
                        // The summary includes only fields that are present; without Tsstatus the
                        // log holds just the heading lines.
                        if (rm.HasTsstatus)
                        {
                            logBuilder.AppendLine($"Lock Status: {rm.Tsstatus.LockStatus}");
                            logBuilder.AppendLine($"Lock Owner: {rm.Tsstatus.LockOwner}");
                            logBuilder.AppendLine($"Layer Count: {rm.Tsstatus.LayerCount}");
                            for (int i = 0; i < rm.Tsstatus.LayerIdsCount; i++)
                            {
                                logBuilder.AppendLine($"\t{i}: {rm.Tsstatus.GetLayerIds(i)}");
                            }

                            logBuilder.AppendLine($"Video Count: {rm.Tsstatus.VideoIdsCount}");
                            for (int i = 0; i < rm.Tsstatus.VideoIdsCount; i++)
                            {
                                logBuilder.AppendLine($"\t{i}: {rm.Tsstatus.GetVideoIds(i)}");
                            }

                            logBuilder.AppendLine($"Audio Count: {rm.Tsstatus.AudioIdsCount}");
                            for (int i = 0; i < rm.Tsstatus.AudioIdsCount; i++)
                            {
                                logBuilder.AppendLine($"\t{i}: {rm.Tsstatus.GetAudioIds(i)}");
                            }

                            logBuilder.AppendLine();

                            logBuilder.AppendLine($"API Version: {rm.Tsstatus.ApiVersion}");
                            logBuilder.AppendLine($"System Version: {rm.Tsstatus.SystemVersion}");
                        }

                        string log = logBuilder.ToString();
                        this._logger?.AddVerboseLogEntry(log);
                        // The text summary goes to the listener as a GETSTATUS_RESPONSE event,
                        // with uint.MaxValue in place of a handle.
                        this._evtBroadcaster.QueueEvent(this._eventListener, log, Event.GETSTATUS_RESPONSE, uint.MaxValue);
                        break;

                    case CmdType.VIDEOELEMENTDATA:
                        this._logger?.AddInfoLogEntry("VIDEO ELEMENT DATA RECEIVED");
                        if (this._eventListener != null)
                        {
                            // The reply's own MsgId is passed on together with the element data's
                            // handle, element ID, length and bytes.
                            this._evtBroadcaster.QueueVideoElementData(
                                this._eventListener,
                                rm.MsgId,
                                rm.VideoElementData.Handle,
                                rm.VideoElementData.ElementId,
                                rm.VideoElementData.Length,
                                rm.VideoElementData.Data);
                        }

                        break;

                    default:
                        // Any other command type is logged as unexpected, including types whose
                        // replies arrive after their waiter is gone.
                        this._logger?.AddErrorLogEntry($"Unexpected response ID: {rm.MsgId}, {rm.Status}");
                        break;
                }
            }
        }

        private HttpError GetHttpError(ErrorInfo errorInfo)
        {
            // Codes of 200 and above are taken as protocol status codes and passed in explicitly;
            // lower values use the constructor that takes errorInfo alone. For example, 404 gives
            // HttpError(errorInfo, 404) and 3 gives HttpError(errorInfo).
            if (errorInfo.ErrorCode >= 200)
            {
                return new HttpError(errorInfo, errorInfo.ErrorCode);

            }

            return new HttpError(errorInfo);
        }

        private RtspError GetRtspError(ErrorInfo errorInfo)
        {
            // The same threshold applies to RTSP: 454 gives RtspError(errorInfo, 454), and codes
            // below 200 use errorInfo alone.
            if (errorInfo.ErrorCode >= 200)
            {
                return new RtspError(errorInfo, errorInfo.ErrorCode);

            }
            return new RtspError(errorInfo);
        }

        private ResponseMsg SendMessage(MsgWrap msg)
        {
            // The default wait for a reply is 3000 ms.
            return this.SendMessage(msg, 3000);
        }

        /// <summary>
        /// Synchronous wrapper around SendMessageAsync that waits up to timeoutMillisecs. If the
        /// task finishes in time, its result is returned, and that result can itself be a locally
        /// built error. On timeout it cancels the waiter, builds an ERROR_OPERATION_TIMEOUT reply
        /// carrying the request's ID, and forces OnSocketDisconnect, so any command that goes
        /// unanswered drops the connection.
        /// </summary>
        private ResponseMsg SendMessage(MsgWrap msg, int timeoutMillisecs)
        {
            ResponseMsg responseMessage = null;
            var tok = new CancellationTokenSource();
            var sendMessageTask = this.SendMessageAsync(tok.Token, msg);
            // Wait blocks the calling thread while HandleResponse, on the socket's data path,
            // completes the reply.
            if (sendMessageTask.Wait(timeoutMillisecs))
            {
                // good case.
                responseMessage = sendMessageTask.Result;
            }
            else
            {
                // didn't respond
                tok.Cancel();
                this._logger?.AddErrorLogEntry("Timeout waiting for response from a tombstone");
                // The built reply uses the request's message ID so callers can treat it like a
                // real reply; only its status is set.
                ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                rmw.SetStatus((int)ResponseStatusCode.ERROR_OPERATION_TIMEOUT);
                responseMessage = rmw.Build();
                this._se.OnSocketDisconnect();
            }

            return responseMessage;
        }

        /// <summary>
        /// Sends msg and awaits its reply. A waiter is registered under msg's ID before the bytes
        /// are written, because a fast reply could otherwise arrive with no entry to complete and
        /// be handled as unsolicited. Writes are serialized by locking on _se. Whether the write
        /// fails, the reply arrives or the token is cancelled, the waiter is removed at the end.
        /// The result is a real reply, a locally built error reply, or null after cancellation.
        /// </summary>
        private async Task<ResponseMsg> SendMessageAsync(CancellationToken tok, Common.Messages.MsgWrap msg)
        {
            ResponseMsg responseMessage = null;

            if (this._se == null)
            {
                ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                rmw.SetStatus((int)ResponseStatusCode.ERROR_NO_SOCKET);
                responseMessage = rmw.Build();
            }

            // When the socket is not connected, nothing is written and an ERROR_NOT_CONNECTED
            // reply is returned instead.
            if (this._se.IsConnected)
            {
                TaskCompletionSource<ResponseMsg> tcs = null;
                // Holding the lock across registration and the write keeps concurrent commands on
                // this instance from interleaving their bytes on the output stream.
                lock (_se)
                {
                    tcs = this.AddReceiveEvent(msg.GetMsgID());
                    if (tok.CanBeCanceled)
                    {
                        // Cancelling the token moves the waiter into the canceled state, which
                        // makes the await below throw TaskCanceledException.
                        tok.Register(() => tcs.TrySetCanceled());
                    }

                    // The blocking status is raised only for the write and lowered again
                    // afterwards, also when Persist throws, because that exception is caught in
                    // between.
                    this._se.SetBlockingStatus(true);
                    try
                    {
                        msg.Persist();
                    }
                    catch (Exception e)
                    {
                        if (this._logger != null)
                        {
                            this._logger.AddErrorLogEntry($"Exception occurred during tombstone socket send: {e} : {e.StackTrace}");
                        }

                        // A failed write yields an ERROR_SEND reply and a disconnect, and the
                        // await below is skipped because responseMessage is no longer null.
                        ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                        rmw.SetStatus((int)Status.ERROR_SEND);
                        responseMessage = rmw.Build();
                        this._se.OnSocketDisconnect();
                    }

                    this._se.SetBlockingStatus(false);
                }

                if (responseMessage == null)
                {
                    try
                    {
                        // Awaiting a canceled task throws TaskCanceledException, which is turned
                        // into a null result below.
                        responseMessage = await tcs.Task;
                    }
                    catch (AggregateException)
                    {
                        ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                        rmw.SetStatus((int)Status.ERROR_BAD_GETINFO);
                        responseMessage = rmw.Build();
                    }
                    catch (TaskCanceledException)
                    {
                        // tucson timed out.
                        responseMessage = null;
                    }
                }

                // Removal happens on every connected path, so successful, failed and cancelled
                // requests all leave the tracker.
                this.RemoveReceiveEvent(msg.GetMsgID());
            }
            else
            {
                ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                rmw.SetStatus((int)Status.ERROR_NOT_CONNECTED);
                responseMessage = rmw.Build();
            }

            return responseMessage;
        }

        /// <summary>
        /// Writes a keep-alive without registering a waiter or waiting for a reply. Success means
        /// only that Persist returned; on any exception it builds an ERROR_NOT_CONNECTED reply and
        /// calls OnSocketDisconnect.
        /// </summary>
        private ResponseMsg SendKeepAlive(MsgWrap msg)
        {
            ResponseMsg responseMessage = null;

            if (this._se == null)
            {
                ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                rmw.SetStatus((int)ResponseStatusCode.ERROR_NO_SOCKET);
                responseMessage = rmw.Build();
            }

            try
            {
                // Unlike SendMessageAsync, this write takes no lock on _se and does not change the
                // blocking status.
                msg.Persist();
                ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                rmw.SetStatus((int)ResponseStatusCode.SUCCESS);
                responseMessage = rmw.Build();
            }
            catch
            {
                ResponseMessageWrap rmw = new ResponseMessageWrap(null, msg.GetMsgID());
                rmw.SetStatus((int)Status.ERROR_NOT_CONNECTED);
                responseMessage = rmw.Build();
                this._se.OnSocketDisconnect();
            }
            
            return responseMessage;
        }

        private void PrintSimpleResponseStatus(uint msgID, Status response, string commandString)
        {
            // Only logs; the status passed in is returned by the callers themselves, unchanged.
            if (response != Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Response Message for {commandString}: {response}, {msgID} from Tombstone {this._dest.ToString()}");
            }
            else
            {
                this._logger?.AddInfoLogEntry($"Successfully executed {commandString} {msgID} on Tombstone {this._dest.ToString()}");
            }
        }

        /// <summary>
        /// Formats msg with string.Format before logging, and does nothing when no logger was
        /// given; LogInfo below works the same way.
        /// </summary>
        private void LogError(string msg, params object[] args)
        {
            if (this._logger != null)
            {
                this._logger.AddErrorLogEntry(string.Format(msg, args));
            }
        }

        private void LogInfo(string msg, params object[] args)
        {
            if (this._logger != null)
            {
                this._logger.AddInfoLogEntry(string.Format(msg, args));
            }
        }

        /// <summary>
        /// Encodes the whole string in one native call into a fixed 16-byte buffer, without the
        /// block splitting that blowfishEncode does. Null, empty or whitespace-only input throws
        /// InvalidOperationException.
        /// </summary>
        private byte[] GetBlowfishBytesFromString(string encryptedValueString)
        {
            if (string.IsNullOrWhiteSpace(encryptedValueString))
            {
                throw new InvalidOperationException("Cannot get encrypted bytes from empty string");
            }

            StringBuilder sb = new StringBuilder(encryptedValueString);
            byte[] blowfishBytes = (new byte[16]).ToArray();
            // The helper's bool result is not examined; the 16 bytes are returned as they stand
            // after the call.
            blowfishEncodeHelper(sb, blowfishBytes, 16);

            return blowfishBytes;
        }



        #endregion

        #region API V2

        /// <summary>
        /// Enables or disables the live timestamp of a stream
        /// </summary>
        /// <param name="streamHandle">The stream Handle</param>
        /// <param name="enable">If the live timestamp is enabled</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status enableLiveTimestamp(uint streamHandle, bool enable)
        {
            LoggerSingleton.LogInfo("Enable Live Timestamp");
            Status chk = this.CheckConnection("enable live timestamp");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // Switches the live timestamp on an existing stream; videoAdd can request the same at
            // creation through its enableLiveTimestamp argument.
            EnableLiveTimestampMsg msg = new EnableLiveTimestampMsg(this._se.OutputStream, msgID);
            msg.SetStreamHandle(streamHandle);
            msg.SetEnabled(enable);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Live Timestamp Enabled");
            return (Status)response.Status;
        }

        /// <summary>
        /// Configures the properties of the Analytics Overlay
        /// </summary>
        /// <param name="streamHandle">The stream Handle</param>
        /// <param name="motionEnabled">The motion detect</param>
        /// <param name="drawingEnabled">If drawing is enabled</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status configureAnalyticsOverlay(uint streamHandle, bool motionEnabled, bool drawingEnabled)
        {
            LoggerSingleton.LogInfo("Configure Analytics Overlay");
            Status chk = this.CheckConnection("configure analytics overlay");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // The motion and drawing flags are always sent together, so both must be given on
            // every call.
            ConfigureAnalyticsOverlayMsg msg = new ConfigureAnalyticsOverlayMsg(this._se.OutputStream, msgID);
            msg.SetStreamHandle(streamHandle);
            msg.SetMotionEnabled(motionEnabled);
            msg.SetDrawingEnabled(drawingEnabled);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Analytics Overlay Enabled");
            return (Status)response.Status;
        }
        /// <summary>
        /// Configures the latency measurement mode
        /// </summary>
        /// <param name="streamHandle">The stream Handle</param>
        /// <param name="enabled">If latency measurement is enabled</param>
        /// <returns>Status code indicating success or fail.</returns>
        public Status configureLatencyMeasurementMode(uint streamHandle, bool enabled)
        {
            LoggerSingleton.LogInfo("Configure Latency Measurement Mode");
            // The name passed to CheckConnection only changes the text of the error log line.
            Status chk = this.CheckConnection("Play Video");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            ConfigureLatencyMeasurementModeMsg msg = new ConfigureLatencyMeasurementModeMsg(_se.OutputStream, msgID);
            msg.SetStreamHandle(streamHandle);
            msg.SetEnabled(enabled);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Configured Latency Measurement Mode");
            return (Status)response.Status;
        }
        #endregion

        public Status configureDNNAnalyticsOverlay(uint streamHandle, 
            bool onlyShowActiveOverlays,
            bool showBoundingBoxes, bool showZones, bool showCountingLines, bool showCountingLineCounts)
        {
            LoggerSingleton.LogInfo("Configure DNN Analytics Overlay");
            Status chk = this.CheckConnection("configure dnn analytics overlay");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            uint msgID = this.GetNextMessageID();
            // All five display flags go in one message; none of them is optional.
            ConfigureDNNAnalyticsOverlayMsg msg = new ConfigureDNNAnalyticsOverlayMsg(this._se.OutputStream, msgID);
            msg.SetStreamHandle(streamHandle);
            msg.SetShowBoundingBoxes(showBoundingBoxes);
            msg.SetShowZones(showZones);
            msg.SetShowCountingLines(showCountingLines);
            msg.SetShowCountingLineCounts(showCountingLineCounts);
            msg.SetOnlyShowActiveOverlays(onlyShowActiveOverlays);
            
            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "DNN Analytics Overlay Enabled");
            return (Status)response.Status;
        }

        /// <summary>
        /// Like videoElementCtrl, this does not call CheckConnection, so it depends on connectReq
        /// having created the socket. The handle in the result stays 0 unless a successful reply
        /// carries one.
        /// </summary>
        public ProcessAddResponse ExportAdd(string inputFileUrl, string outputFile)
        {
            LoggerSingleton.LogInfo("Tombstone adding reexport");
            uint handle = 0;

            uint msgID = this.GetNextMessageID();
            var msg = new global::Common.Messages.ExportAddMsg(this._se.OutputStream, msgID);
            msg.SetInputFileUrl(inputFileUrl);
            msg.SetOutputFile(outputFile);

            ResponseMsg response = this.SendMessage(msg);

            if (response.Status != (int)Status.SUCCESS)
            {
                this._logger?.AddErrorLogEntry($"Error In the Export Add Response Message Video Add: {response.Status} from Tombstone {this._dest}");
            }
            else
            {
                if (response.HasHandle)
                {
                    handle = response.Handle;
                    this._logger?.AddInfoLogEntry($"Handle {handle} In the Export Response Message Export Add from Tombstone {this._dest}");
                }
                else
                {
                    this._logger?.AddErrorLogEntry($"No Handle In the Export Response Message Export Add from Tombstone {this._dest}");
                }
            }

            return new ProcessAddResponse((Status)response.Status, handle);
        }

        /// <summary>
        /// Takes a process handle such as the one ExportAdd returns in its ProcessAddResponse, and
        /// returns the reply status unchanged.
        /// </summary>
        public Status ExportDelete(uint processHandle)
        {
            LoggerSingleton.LogInfo("Tombstone deleting export");
            Status chk = this.CheckConnection("Delete Export");
            if (chk != Status.SUCCESS)
            {
                return chk;
            }

            this._logger?.AddInfoLogEntry($"exportDelete Tombstone {this._dest} on thread {Thread.CurrentThread.ManagedThreadId}");
            uint msgID = this.GetNextMessageID();
            var msg = new global::Common.Messages.ExportDeleteMsg(this._se.OutputStream, msgID);

            msg.SetProcessHandle(processHandle);

            var response = this.SendMessage(msg);

            this.PrintSimpleResponseStatus(msgID, (Status)response.Status, "Export Delete");
            return (Status)response.Status;
        }

    }
}
