/*
 * Adapts a library ISerSituation to this program's ISerSituation. Each property reads through to
 * the wrapped object on every access, so a null wrapped situation makes any property read throw.
 * Equals treats two situations as the same when type, Notify and AckNeeded all match.
 */
using System;


using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;

namespace Dranetia.Phoenix.EventViewer.Services.Serenity.Types
{
    class SerSituation : ISerSituation
    {
        private readonly Dranetia.Serenity.Interfaces.ISerSituation _situation = null;

        public SerSituation(Dranetia.Serenity.Interfaces.ISerSituation situation)
        {
            _situation = situation;
        }

        public String SituationType
        {
            get { return _situation.SituationType; }
        }

        public bool Notify
        {
            get { return _situation.Notify; }
        }

        public bool AckNeeded
        {
            get { return _situation.AckNeeded; }
        }

        public Boolean Equals(ISerSituation situation)
        {
            if(situation == null)
            {
                return false;
            }

            // SituationType is compared with string ==, which is ordinal and case-sensitive. This
            // overload does not override object.Equals.
            return (situation.SituationType == SituationType &&
                situation.Notify == Notify &&
                situation.AckNeeded == AckNeeded);
        }
    }
}
