using System.Threading;

using elnoVex;
using elnoVex.Common;
using Google.ProtocolBuffers;

namespace elnoVex
{
    /// <summary>
    /// This class helps keep track of messages that should
    /// receive a response.
    /// To use, register a MessageTracker object with the
    /// AddToHistory_LK function.  Each MessageTracker object
    /// contains the ID of the message.  When a response with
    /// the same ID is received, the response is placed back
    /// into the MessageTracker by calling the MessageTrackerResponse
    /// function.  We release the ManualResetEvent  variable
    /// in MessageTracking object to alert the waiting function 
    /// that the response has arrived.
    /// </summary>
    public class MessageTracker
    {
        private uint _ID;  //identifies the message
        private ManualResetEvent _MRE;  //for waiting for response
        private Cfg_Api.ResponseMsg _respMsg; // reponse message served here.

        public MessageTracker( uint msgID )
        {
            _ID = msgID;
            // The event starts unsignalled, so a caller waiting on ArrivedEvent blocks until the
            // reply handler sets it.
            _MRE = new ManualResetEvent( false );
            // Response stays null until a reply with this ID is stored; a timed-out wait still
            // sees null.
            _respMsg = null;
        }

        public uint ID { get { return _ID; } }
        public ManualResetEvent ArrivedEvent { get { return _MRE; } }
        /// <summary>
        /// Set the response before signalling ArrivedEvent, or the woken caller may read null.
        /// </summary>
        public Cfg_Api.ResponseMsg Response { set { _respMsg = value; } get { return _respMsg; } }
    }
}
