using System;

namespace Common.Validation
{
    /// <summary>
    /// A validation rule of one property of T: the error holds while the check returns false.
    /// </summary>
    public class DelegateRule<T>
    {
        private readonly Func<T, bool> _isValid;

        public DelegateRule(string propertyName, object error, Func<T, bool> isValid)
        {
            PropertyName = propertyName;
            Error = error;
            _isValid = isValid;
        }

        public string PropertyName { get; }

        public object Error { get; }

        public bool Apply(T target) => _isValid(target);
    }
}
