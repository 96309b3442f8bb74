/*
 * Wraps one setting value with its display text and a bindable IsSelected flag; the constructor
 * and the wrapped value are internal to this assembly.
 */
using VxMap.UI.ViewModels;

namespace VxMap.UI.Models
{
    public class SettingsSelectionModel<T> : BaseViewModel
    {
        internal SettingsSelectionModel(T setting, string text)
        {
            Setting = setting;
            Text = text;
        }

        public string Text { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => Set(ref _isSelected, value);
        }
        private bool _isSelected;

        internal T Setting { get; }
    }
}
