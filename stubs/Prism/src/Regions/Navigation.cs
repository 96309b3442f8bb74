// Stand-in for Prism's Prism.Regions navigation types: parameters, context, result and the view-side interface.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Regions
{
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        /// <summary>The first value under the key, or null when there is none.</summary>
        public object this[string key] => _entries.Find(e => e.Key == key).Value;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NavigationContext
    {
        public NavigationContext(Uri uri, NavigationParameters parameters)
        {
            Uri = uri;
            Parameters = parameters ?? new NavigationParameters();
        }

        public Uri Uri { get; }

        public NavigationParameters Parameters { get; }
    }

    public class NavigationResult
    {
        public NavigationResult(NavigationContext context, bool? result)
        {
            Context = context;
            Result = result;
        }

        public NavigationResult(NavigationContext context, Exception error)
        {
            Context = context;
            Error = error;
            Result = false;
        }

        public NavigationContext Context { get; }

        public bool? Result { get; }

        public Exception Error { get; }
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }
}
