/*
 * Base for bindable objects that notify WPF bindings through PropertyChanged; derived setters call
 * Set to store a value and notify, or call RaisePropertyChanged directly, with the property name
 * supplied by CallerMemberName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.EventViewer
{
    internal class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public BindableBase()
        {
        }

        protected void Set<T>(ref T variable, T value, [CallerMemberName] string propertyName = "")
        {
            // A null current value always counts as a change, so null to null still raises the
            // event; otherwise Equals decides.
            if (variable == null || (!variable.Equals(value)))
            {
                variable = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
