/*
 * Observable pair of XCastType values, a source and a client, each raising change notification
 * when set.
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    public class MgTranscastModel : SeObservableObject
    {
        private XCastType _sourceMg;
        private XCastType _mgClient;

        public XCastType SourceMg { get => _sourceMg; set => Set(ref _sourceMg, value); }
        public XCastType MgClient { get => _mgClient; set => Set(ref _mgClient, value); }
    }
}
