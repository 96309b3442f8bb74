using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    //AC-6582: This class is overrided because needs access to NoAckNeededSituationTypesReceived in order to be able to determine if a datasource should be allowed in the sequence or not.
    public class AlarmSequenceDataSourceModel : OccDataSourceModel
    {
        /// <summary>
        /// Situation types received that need no acknowledgement. The set starts empty and is never
        /// replaced from outside because the setter is private; only its contents change. Per the
        /// note above, whether this source may join the sequence is judged from it.
        /// </summary>
        public HashSet<string> NoAckNeededSituationTypesReceived { get; private set; } = new HashSet<string>();

        public AlarmSequenceDataSourceModel(ISerDataSource serDataSource) : base(serDataSource)
        {
        }

        private static readonly IEqualityComparer<ISerEvent> EVENT_COMPARER = LambdaComparer.Create((ISerEvent evnt) => evnt.ID);
    }
}
