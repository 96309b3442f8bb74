/*
 * Holds one ISerSituation, set once in the constructor. MainModel groups and filters these by
 * SerSituation.SituationType.
 */
using Dranetia.Phoenix.EventViewer.Services.Serenity.Types;

namespace Dranetia.Phoenix.EventViewer.Models.Types
{
    class MainSituation
    {
        public ISerSituation SerSituation { get; private set; }

        public MainSituation(ISerSituation serSituation)
        {
            SerSituation = serSituation;
        }
    }
}
