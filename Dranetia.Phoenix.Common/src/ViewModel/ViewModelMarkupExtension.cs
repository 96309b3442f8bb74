using System;
using System.Windows;
using System.Windows.Markup;
using Unity;

namespace Dranetia.Phoenix.Common.ViewModel
{
    /// <summary>
    /// XAML markup extension that supplies a view model to the element it is used on, resolved from the
    /// application's container. It returns null whenever the target is not a FrameworkElement or the type
    /// is not found.
    /// </summary>
    public abstract class ViewModelMarkupExtension : MarkupExtension
    {
        public string ViewModelFullName { get; set; }

        public abstract IUnityContainer Container { get; }

        protected virtual Type GetTypeByName(string viewModelName) => Type.GetType(viewModelName);

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var targetElement = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as FrameworkElement;
            if (targetElement == null)
            {
                return null;
            }

            // With no explicit name, "Foo.CameraView" maps to "Foo.CameraViewModel" and "Foo.Camera" to
            // "Foo.CameraViewModel".
            var name = ViewModelFullName;
            if (string.IsNullOrEmpty(name))
            {
                var targetTypeFullName = targetElement.GetType().FullName;
                name = targetTypeFullName.EndsWith("View") ? targetTypeFullName + "Model" : targetTypeFullName + "ViewModel";
            }

            var type = GetTypeByName(name);
            return type == null ? null : Container.Resolve(type);
        }
    }
}
