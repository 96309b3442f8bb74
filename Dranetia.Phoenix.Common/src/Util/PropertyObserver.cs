using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>
    /// Runs a handler when a named property of one source object changes. The source holds the observer only
    /// weakly (<see cref="PropertyChangedEventManager"/>), so an observer does not keep its owner alive.
    /// </summary>
    public class PropertyObserver<TPropertySource> : IWeakEventListener
        where TPropertySource : INotifyPropertyChanged
    {
        private readonly Dictionary<string, Action<TPropertySource>> _handlers = new Dictionary<string, Action<TPropertySource>>();
        private readonly WeakReference _source;

        public PropertyObserver(TPropertySource propertySource)
        {
            if (propertySource == null)
            {
                throw new ArgumentNullException(nameof(propertySource));
            }
            _source = new WeakReference(propertySource);
        }

        public PropertyObserver<TPropertySource> RegisterHandler(Expression<Func<TPropertySource, object>> expression, Action<TPropertySource> handler)
        {
            string name = PropertyName.Of(expression);
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            TPropertySource source = GetSource();
            if (source != null)
            {
                _handlers[name] = handler;
                PropertyChangedEventManager.AddListener(source, this, name);
            }
            return this;
        }

        public PropertyObserver<TPropertySource> UnregisterHandler(Expression<Func<TPropertySource, object>> expression)
        {
            string name = PropertyName.Of(expression);
            TPropertySource source = GetSource();
            if (source != null && _handlers.Remove(name))
            {
                PropertyChangedEventManager.RemoveListener(source, this, name);
            }
            return this;
        }

        /// <summary>Removes every handler.</summary>
        public void UnregisterAll()
        {
            TPropertySource source = GetSource();
            if (source != null)
            {
                foreach (string name in _handlers.Keys)
                {
                    PropertyChangedEventManager.RemoveListener(source, this, name);
                }
            }
            _handlers.Clear();
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType != typeof(PropertyChangedEventManager) || !(e is PropertyChangedEventArgs args) || !(sender is TPropertySource source))
            {
                return false;
            }
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                foreach (Action<TPropertySource> handler in new List<Action<TPropertySource>>(_handlers.Values))
                {
                    handler(source);
                }
            }
            else if (_handlers.TryGetValue(args.PropertyName, out Action<TPropertySource> handler))
            {
                handler(source);
            }
            return true;
        }

        private TPropertySource GetSource()
        {
            object target = _source.Target;
            return target is TPropertySource source ? source : default(TPropertySource);
        }
    }
}
