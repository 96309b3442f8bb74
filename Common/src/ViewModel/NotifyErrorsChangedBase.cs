using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common.Validation;
using Dranetia.Phoenix.Common;

namespace Common.ViewModel
{
    /// <summary>
    /// A view model whose properties are checked by the rules its type adds to Rules: each change of a property
    /// re-checks that property's rules and reports the broken ones through INotifyDataErrorInfo.
    /// </summary>
    public abstract class NotifyErrorsChangedBase<T> : NotifyPropertyChangedBase, INotifyDataErrorInfo
        where T : NotifyErrorsChangedBase<T>
    {
        private readonly Dictionary<string, List<object>> _errors = new Dictionary<string, List<object>>();

        protected static List<DelegateRule<T>> Rules { get; } = new List<DelegateRule<T>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _errors.Values.Any(e => e.Any());

        public IEnumerable GetErrors(string propertyName) =>
            propertyName != null && _errors.TryGetValue(propertyName, out var errors) ? errors : Enumerable.Empty<object>();

        protected override void NotifyPropertyChanged(string propertyName = null)
        {
            base.NotifyPropertyChanged(propertyName);
            var rules = Rules.Where(r => r.PropertyName == propertyName).ToList();
            if (rules.Count == 0)
            {
                return;
            }

            _errors[propertyName] = rules.Where(r => !r.Apply((T)this)).Select(r => r.Error).ToList();
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
