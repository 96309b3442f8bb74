using System;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// The base of the products' view models: an MvvmLight view model (messenger, Set, Cleanup) that validates
    /// its properties by their DataAnnotations attributes and knows when its owner has cleaned it up.
    /// </summary>
    public abstract class CommonViewModelBase : ViewModelBase, INotifyDataErrorInfo
    {
        private ValidationErrors _errors;

        protected CommonViewModelBase()
        {
        }

        protected CommonViewModelBase(IMessenger messenger)
            : base(messenger)
        {
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>True once <see cref="Cleanup"/> has run.</summary>
        public bool IsCleanedUp { get; protected set; }

        public bool HasErrors => Errors.HasErrors;

        private ValidationErrors Errors => _errors ?? (_errors = new ValidationErrors(this, name => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name))));

        public IEnumerable GetErrors(string propertyName) => Errors.Get(propertyName);

        public override void Cleanup()
        {
            base.Cleanup();
            IsCleanedUp = true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null) => RaisePropertyChanged(propertyName);

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> propertyExpression) => RaisePropertyChanged(propertyExpression);

        protected void ValidateProperty(string propertyName, object value) => Errors.Validate(propertyName, value);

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

        /// <summary>Set, logging what the change handlers throw when <paramref name="logError"/> is true.</summary>
        protected bool Set<T>(ref T field, T newValue, bool logError, [CallerMemberName] string propertyName = null)
        {
            try
            {
                return Set(ref field, newValue, propertyName);
            }
            catch (Exception e) when (logError)
            {
                Logging.Log.Error($"Setting {propertyName} failed: {e}");
                throw;
            }
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null) => Set(ref field, value, propertyName);

        protected void ValidateProperty<T>(Expression<Func<T>> propertyExpression, object value) =>
            ValidateProperty(PropertyName.Of(propertyExpression), value);

        /// <summary>Raised before a property changes, for those that act on the old value.</summary>
        public event PropertyChangingEventHandler PropertyChanging;

        protected void NotifyPropertyChanging(string propertyName) => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        /// <summary>False when the view model cleans itself up, so whoever closes its view does not call Cleanup.</summary>
        public bool RequiresCleanup { get; protected set; } = true;

        /// <summary>Set, then validates the property by its attributes when <paramref name="validate"/> is true.</summary>
        protected bool Set<T>(ref T field, T newValue, bool? validate, [CallerMemberName] string propertyName = null)
        {
            var changed = Set(ref field, newValue, propertyName);
            if (validate == true)
            {
                ValidateProperty(propertyName, newValue);
            }
            return changed;
        }
    }
}
