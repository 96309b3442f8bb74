using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// The validation state behind <see cref="SeObservableObject"/> and <see cref="CommonViewModelBase"/>: each
    /// property's DataAnnotations failures, kept until the property validates again.
    /// </summary>
    internal sealed class ValidationErrors
    {
        private readonly object _owner;
        private readonly Action<string> _errorsChanged;
        private readonly Dictionary<string, IList<string>> _errors = new Dictionary<string, IList<string>>();

        public ValidationErrors(object owner, Action<string> errorsChanged)
        {
            _owner = owner;
            _errorsChanged = errorsChanged;
        }

        public bool HasErrors => _errors.Count > 0;

        public IEnumerable Get(string propertyName) =>
            propertyName != null && _errors.TryGetValue(propertyName, out IList<string> errors) ? errors.ToList() : new List<string>();

        public bool Contains(string propertyName) => propertyName != null && _errors.ContainsKey(propertyName);

        public void Validate(string propertyName, object value)
        {
            var results = new List<ValidationResult>();
            var context = new ValidationContext(_owner, null, null) { MemberName = propertyName };
            if (Validator.TryValidateProperty(value, context, results))
            {
                _errors.Remove(propertyName);
            }
            else
            {
                _errors[propertyName] = results.Select(r => r.ErrorMessage).ToList();
            }
            _errorsChanged(propertyName);
        }

        public bool ValidateAll()
        {
            _errors.Clear();
            foreach (PropertyInfo property in _owner.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length == 0 && property.GetCustomAttributes(typeof(ValidationAttribute), true).Any())
                {
                    Validate(property.Name, property.GetValue(_owner, null));
                }
            }
            return !HasErrors;
        }
    }
}
