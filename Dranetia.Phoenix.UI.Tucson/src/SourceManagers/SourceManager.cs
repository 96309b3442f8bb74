/*
 * Base for watchers that follow one source at a time and raise ChangeDetected carrying it.
 * Register stores the source before calling the subclass's ListenForChanges, and UnRegister calls
 * IgnoreChanges before clearing it, so both hooks see Source set. OnChangeDetected drops a
 * notification when no source is held or when the source's layer reports that it is being dragged.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    public abstract class SourceManager<T>
    {
        protected T Source { get; set; }
        
        protected abstract void ListenForChanges(T source);
        protected abstract void IgnoreChanges();
        protected abstract ILayer Layer { get; }


        public virtual event EventHandler<EventArgs<T>> ChangeDetected;

        public virtual void Register(T source)
        {
            Source = source;
            ListenForChanges(source);
        }

        public virtual void UnRegister(T source)
        {
            IgnoreChanges();
            Source = default(T);
        }

        protected virtual void OnChangeDetected()
        {
            if (Source == null || IsSourceDragging)
                return;

            ChangeDetected?.Invoke(this, new EventArgs<T>(Source));
        }

        protected bool IsSourceDragging
        {
            get
            {
                try
                {
                    // IsDragging is read through the application dispatcher; with no layer, no
                    // application or a null result, the source counts as not dragging.
                    return Layer == null ? false : Application.Current?.DispatchIfNeeded(() => Layer?.IsDragging) ?? false;
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException from that call also counts as not dragging.
                    return false;
                }
            }
        }        
    }
}
