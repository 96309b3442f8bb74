// Stand-in for Prism's Prism.Regions.RegionContext: the region's shared object, as each view of the region sees it.
using System.ComponentModel;
using System.Windows;

namespace Prism.Regions
{
    public class ObservableObject<T> : INotifyPropertyChanged
    {
        private T _value;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
            }
        }
    }

    public static class RegionContext
    {
        private static readonly DependencyProperty ObservableContextProperty =
            DependencyProperty.RegisterAttached("ObservableContext", typeof(ObservableObject<object>), typeof(RegionContext));

        public static ObservableObject<object> GetObservableContext(DependencyObject view)
        {
            var context = (ObservableObject<object>)view.GetValue(ObservableContextProperty);
            if (context == null)
            {
                context = new ObservableObject<object>();
                view.SetValue(ObservableContextProperty, context);
            }
            return context;
        }
    }
}
