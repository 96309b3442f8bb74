// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerEvent that the
// in-memory server does not hold, beside those it answers (their comments say from what). Properties keep what is set;
// calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreEvent
    {
        public string Ack_Client_Id { get; set; }

        public string Ack_User { get; set; }

        public bool Audible_Notify { get; set; }


        public string Generator_Device_ID { get; set; }


        public int Severity { get; set; }

        public string Source_Client_ID { get; set; }

        public int Wakeup { get; set; }

        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
