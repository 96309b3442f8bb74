/*
 * Wraps one enum or other struct value as a checkable filter entry with a display name, so a
 * checkbox list can bind to it. Each property raises change notifications through the base Set
 * calls.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public class CheckBoxFilterItem<T> : SeObservableObject where T: struct 
    {
        private bool _isChecked;
        private string _filterName;
        private T _enumValue;

        public CheckBoxFilterItem(bool isChecked, string name, T value)
        {
            IsChecked = isChecked;
            FilterName = name;
            EnumValue = value;
        }

        /// <summary>
        /// New entries start checked unless the caller says otherwise.
        /// </summary>
        public CheckBoxFilterItem(T value, bool isChecked = true)
        {
            EnumValue = value;
            IsChecked = isChecked;
            // The cast gives null when T is not an enum, which leaves FilterName null; for an enum
            // the name is its localized description.
            FilterName = (value as System.Enum)?.GetLocalizedDescription();
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set<bool>(ref _isChecked, value); }
        }

        public string FilterName
        {
            get { return _filterName; }
            set { Set<string>(ref _filterName, value); }
        }

        public T EnumValue
        {
            get { return _enumValue; }
            set { Set<T>(ref _enumValue, value); }
        }
    }
}
