using System;
using System.Reactive;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    /// <summary>
    /// An observable with one subscriber at a time: Poke signals it (a later subscriber replaces the earlier one).
    /// </summary>
    public class SingleSubscriberObservable : IObservable<Unit>
    {
        private IObserver<Unit> _observer;

        public IDisposable Subscribe(IObserver<Unit> observer)
        {
            _observer = observer;
            return new Unsubscriber(this, observer);
        }

        /// <summary>Signals the subscriber, if there is one.</summary>
        public void Poke() => _observer?.OnNext(Unit.Default);

        private sealed class Unsubscriber : IDisposable
        {
            private readonly SingleSubscriberObservable _owner;
            private readonly IObserver<Unit> _observer;

            public Unsubscriber(SingleSubscriberObservable owner, IObserver<Unit> observer)
            {
                _owner = owner;
                _observer = observer;
            }

            public void Dispose()
            {
                if (ReferenceEquals(_owner._observer, _observer))
                {
                    _owner._observer = null;
                }
            }
        }
    }
}
