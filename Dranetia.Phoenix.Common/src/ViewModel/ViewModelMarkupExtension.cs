using System;
using System.Windows;
using System.Windows.Markup;
using Unity;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// XAML markup extension that resolves a view model from the application's Unity container: the one named by
    /// ViewModelFullName, else by convention "X.FooView" → "X.FooViewModel", "X.Foo" → "X.FooViewModel".
    /// Each application names its container and how a name becomes a type.
    /// </summary>
    public abstract class ViewModelMarkupExtension : MarkupExtension
    {
        public string ViewModelFullName { get; set; }

        public abstract IUnityContainer Container { get; }

        protected abstract Type GetTypeByName(string viewModelName);

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = (serviceProvider as IProvideValueTarget)?.TargetObject as FrameworkElement;
            if (target == null)
            {
                return null;
            }

            var name = ViewModelFullName;
            if (string.IsNullOrEmpty(name))
            {
                var targetName = target.GetType().FullName;
                name = targetName.EndsWith("View") ? targetName + "Model" : targetName + "ViewModel";
            }

            var type = GetTypeByName(name);
            return type == null ? null : Container.Resolve(type);
        }
    }
}
