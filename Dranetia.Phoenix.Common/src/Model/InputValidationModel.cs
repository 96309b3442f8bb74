using System;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// One input value with its validity: the validator runs on every change, then the change callback.
    /// </summary>
    public class InputValidationModel<T> : SeObservableObject
    {
        private readonly Func<InputValidationModel<T>, bool> _validate;
        private readonly Action<InputValidationModel<T>> _changed;
        private T _input;
        private bool _isValid;

        public InputValidationModel(T input, Func<InputValidationModel<T>, bool> validate, Action<InputValidationModel<T>> changed)
        {
            _validate = validate;
            _changed = changed;
            _input = input;
            _isValid = validate?.Invoke(this) ?? true;
        }

        public T Input
        {
            get => _input;
            set
            {
                if (Set(ref _input, value))
                {
                    IsValid = _validate?.Invoke(this) ?? true;
                    _changed?.Invoke(this);
                }
            }
        }

        public bool IsValid { get => _isValid; private set => Set(ref _isValid, value); }
    }
}
