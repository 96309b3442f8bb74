using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// An observable model that validates its properties by their DataAnnotations attributes and reports the
    /// failures through <see cref="INotifyDataErrorInfo"/>.
    /// </summary>
    [DataContract]
    public class SeObservableObject : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        private ValidationErrors _errors;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        protected PropertyChangedEventHandler PropertyChangedHandler => PropertyChanged;

        private ValidationErrors Errors => _errors ?? (_errors = new ValidationErrors(this, NotifyErrorsChanged));

        public bool HasErrors => Errors.HasErrors;

        public IEnumerable GetErrors(string propertyName) => Errors.Get(propertyName);

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression != null)
            {
                RaisePropertyChanged(PropertyName.Of(propertyExpression));
            }
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }
            RaisePropertyChanged(propertyName);
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> propertyExpression) => RaisePropertyChanged(propertyExpression);

        /// <summary>Writes the field and raises PropertyChanged when the value differs; true when it did.</summary>
        protected bool Set<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            field = newValue;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected bool Set<T>(Expression<Func<T>> propertyExpression, ref T field, T newValue)
            => Set(ref field, newValue, PropertyName.Of(propertyExpression));

        protected bool Set<T>(string propertyName, ref T field, T newValue) => Set(ref field, newValue, propertyName);

        protected void NotifyErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>Checks the value against the property's validation attributes and records the failures.</summary>
        protected void ValidateProperty(string propertyName, object value) => Errors.Validate(propertyName, value);

        protected virtual void ValidateProperty<T>(Expression<Func<T>> propertyExpression, object value)
        {
            if (propertyExpression != null)
            {
                ValidateProperty(PropertyName.Of(propertyExpression), value);
            }
        }

        /// <summary>Validates the property again when it holds errors, so that they clear once the value is mended.</summary>
        protected void RevalidateProperty(object value, [CallerMemberName] string propertyName = null)
        {
            if (Errors.Contains(propertyName))
            {
                ValidateProperty(propertyName, value);
            }
        }

        /// <summary>Validates every property that carries a validation attribute; true when none fails.</summary>
        public virtual bool ValidateObject() => Errors.ValidateAll();
    }
}
