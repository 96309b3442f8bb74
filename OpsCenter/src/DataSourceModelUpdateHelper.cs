using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI
{
    /// <summary>
    /// Keeps data source models up to date with the server: elements register under their data source's id, and an
    /// update for that id runs on each registered element on the dispatcher's thread.
    /// </summary>
    public class DataSourceModelUpdateHelper
    {
        private readonly IDispatcher _dispatcher;
        private readonly Dictionary<string, List<IDataSourceFrameworkElement>> _elements = new Dictionary<string, List<IDataSourceFrameworkElement>>();

        public DataSourceModelUpdateHelper(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>Registers the element under the given id, or its model's id.</summary>
        public void RegisterForUpdates(IDataSourceFrameworkElement source, string dataSourceID = null)
        {
            var id = dataSourceID ?? source?.DataSourceModel?.ID;
            if (id == null)
            {
                return;
            }

            lock (_elements)
            {
                if (!_elements.TryGetValue(id, out var list))
                {
                    _elements[id] = list = new List<IDataSourceFrameworkElement>();
                }

                if (!list.Contains(source))
                {
                    list.Add(source);
                }
            }
        }

        /// <summary>Unregisters the element from the given id, or its model's id.</summary>
        public void UnregisterForUpdates(IDataSourceFrameworkElement source, string dataSourceID = null)
        {
            var id = dataSourceID ?? source?.DataSourceModel?.ID;
            lock (_elements)
            {
                if (id != null && _elements.TryGetValue(id, out var list) && list.Remove(source) && list.Count == 0)
                {
                    _elements.Remove(id);
                }
            }
        }

        /// <summary>Runs the update on every element registered under the id.</summary>
        public void DoUpdates(string dataSourceID, Action<IDataSourceFrameworkElement> update)
        {
            List<IDataSourceFrameworkElement> targets;
            lock (_elements)
            {
                targets = dataSourceID != null && _elements.TryGetValue(dataSourceID, out var list) ? list.ToList() : null;
            }

            if (targets == null)
            {
                return;
            }

            Action run = () => targets.ForEach(update);
            if (_dispatcher == null)
            {
                run();
            }
            else
            {
                _dispatcher.Dispatch(run);
            }
        }
    }
}
