using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common
{
    /// <summary>
    /// A model that raises <see cref="PropertyChanged"/> when a setter changes its field.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Writes the field and raises PropertyChanged when the value differs; true when it did.</summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected bool Set<T>(string propertyName, ref T field, T value) => Set(ref field, value, propertyName);

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null) => Set(ref field, value, propertyName);

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            NotifyPropertyChanged(PropertyName.Of(propertyExpression));
        }
    }
}
