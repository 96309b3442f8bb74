/*
 * Tracks objects through weak references, so they can still be garbage collected, and gives each
 * one a key that later unregisters it. CleanupAsync first disposes the controller factory from the
 * lazily created environment, then calls Cleanup on each registered view model that is still alive
 * and drops entries whose targets are gone. A debug-only timer can force a collection and build a
 * summary of registered types and open windows.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Dranetia.Phoenix.UI.Util
{
    public class OccMemoryManager : IMemoryManager
    {
        private readonly Lazy<OccMemoryManagerEnvironment> _environmentProvider;

        public OccMemoryManager(Lazy<OccMemoryManagerEnvironment> environmentProvider)
        {
            _environmentProvider = environmentProvider;
        }

        #region Fields

        // Debug stuff: Press Ctrl + Alt + Shift to collect
        private DispatcherTimer _debugTimer;
        /// <summary>
        /// Once set by the key chord it stays true, so every later tick prints again.
        /// </summary>
        private bool _printDebugInfo;

        /// <summary>
        /// Collection of all objects that have been registered wit the manager.
        /// </summary>
        private readonly ConcurrentHashSet<WeakReference> _registedObjects =
            new ConcurrentHashSet<WeakReference>();

        /// <summary>
        /// Lookup table of weak references keyed on a unique identifier.
        /// </summary>
        private readonly ConcurrentDictionary<string, WeakReference> _weakReferenceMap =
            new ConcurrentDictionary<string, WeakReference>();

        #endregion Fields

        #region Properties

        public OccMemoryManagerEnvironment Environment => _environmentProvider.Value;

        #endregion Properties

        #region Constructors

        [Conditional("DEBUG")]
        private void InitializeDebugTimer()
        {
            _debugTimer = new DispatcherTimer(DispatcherPriority.ContextIdle);
            _debugTimer.Interval = TimeSpan.FromSeconds(10);
            _debugTimer.Tick += (s, e) =>
            {
                // Holding Ctrl, Shift and Alt when a tick fires, about every 10 seconds at
                // ContextIdle priority, forces a full collection and turns on printing for this
                // tick and every later one.
                if (KeyExtensions.IsControlKeyDown() && KeyExtensions.IsShiftKeyDown() && KeyExtensions.IsAltKeyDown())
                {
                    GC.Collect();

                    if (!_printDebugInfo)
                    {
                        _printDebugInfo = true;
                    }
                }

                if (_printDebugInfo)
                {
                    PrintDebugInfo();
                }
            };
            _debugTimer.Start();
        }

        #endregion Constructors

        #region Implementation

        public async Task CleanupAsync()
        {
            // The controller factory is disposed first; the keys are then copied with ToList so
            // that Unregister can remove dictionary entries while the loop runs.
            await Environment.TucsonControllerFactory.DisposeAsync();

            // Dispose items that we know we created
            foreach (var key in _weakReferenceMap.Keys.ToList())
            {
                WeakReference weakReference;

                // TryGetValue is needed because the keys were copied beforehand, and one may have
                // been unregistered since.
                if (_weakReferenceMap.TryGetValue(key, out weakReference))
                {
                    // Live targets stay registered after Cleanup, and live targets that are not
                    // CommonViewModelBase are left untouched; only dead references are removed.
                    if (weakReference.IsAlive)
                    {
                        (weakReference.Target as CommonViewModelBase)?.Cleanup();
                    }
                    else
                    {
                        Unregister(key);
                    }
                }
            }
        }

        public string Register(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            WeakReference weakReference;
            // A WeakReference passed in is stored as is rather than wrapped again; its key is then
            // built from the WeakReference type, because GenerateUniqueKey receives obj itself.
            if (obj is WeakReference)
            {
                weakReference = (WeakReference)obj;
            }
            else
            {
                weakReference = new WeakReference(obj);
            }
            // The set and the map are kept in step: if the key cannot be added to the map, the
            // reference is taken back out of the set and null is returned.
            if (_registedObjects.TryAdd(weakReference))
            {
                var key = GenerateUniqueKey(obj);
                if (_weakReferenceMap.TryAdd(key, weakReference))
                {
                    return key;
                }
                _registedObjects.TryRemove(weakReference);
            }

            return null;
        }

        [Conditional("DEBUG")]
        private void VerifyListCountsMatch()
        {
        }

        /// <summary>
        /// Keys are the full type name, an underscore and a new GUID, for example Ns.FooViewModel_
        /// followed by the 36 GUID characters, so two registrations of one type practically never
        /// share a key.
        /// </summary>
        private string GenerateUniqueKey(object obj)
        {
            return string.Format("{0}_{1}", obj.GetType().ToString(), Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Returns true only when the key passes HasValue and is removed from both the map and the
        /// set; an unknown or already removed key returns false.
        /// </summary>
        public bool Unregister(string registrationKey)
        {
            WeakReference weakReference;
            if (registrationKey.HasValue() && _weakReferenceMap.TryRemove(registrationKey, out weakReference) && _registedObjects.TryRemove(weakReference))
            {
                return true;
            }
            return false;
        }

        private void PrintDebugInfo()
        {
            var builder = new StringBuilder();

            builder.AppendLine();
            builder.AppendLine("------------------------");
            builder.AppendLine("*** OccMemoryManager ***");
            builder.AppendLine("------------------------");
            builder.AppendLine(string.Format("Total Registered Objects: {0}", _registedObjects.Count));
            // Only live references and any non-WeakReference items are counted by type here, while
            // the total above also includes dead references.
            IEnumerable<IGrouping<object, WeakReference>> groups = _registedObjects
                .Where(PrintDebugInfo_WherePredicate)
                .GroupBy<WeakReference, object>(PrintDebugInfo_GroupByTypePredicate);
            foreach (var group in groups)
            {
                var list = group.ToList();
                builder.AppendLine(string.Format("Registered Type ({0}): {1}", group.Key.ToString(), list.Count));
            }

            builder.AppendLine(string.Format("Opened Windows: {0}", Environment.WindowComponent.GetSortedWindows().Count()));
            builder.AppendLine(string.Format("Opened Tab Windows: {0}", Environment.WindowComponent.GetOpenedWindows<UI.Tab.TabWindow>().Count));

            builder.AppendLine(string.Format("ZIndexComponent Windows: {0}", Environment.WindowZIndexComponent.GetWindowCount()));

            builder.AppendLine(string.Format("TabWindowComponent Windows: {0}", Environment.TabWindowComponent.GetRegisteredWindowsCount()));
            builder.AppendLine("------------------------");
            builder.AppendLine();
        }

        private bool PrintDebugInfo_WherePredicate(object x)
        {
            return !(x is WeakReference) || (x as WeakReference).IsAlive;
        }

        /// <summary>
        /// Groups live references by the type of their target and anything else by its own type.
        /// </summary>
        private object PrintDebugInfo_GroupByTypePredicate(object x)
        {
            if (x is WeakReference)
            {
                var weakReference = (WeakReference)x;
                return weakReference.IsAlive ? weakReference.Target.GetType() : weakReference.GetType();
            }
            return x.GetType();
        }

        #endregion Implementation
    }
}
