/*
 * XAML markup extension that supplies a view model for the element it is used on, resolved through
 * ViewModelLocator by full type name. When ViewModelFullName is empty, the name is derived from
 * the element's own type. It returns null when there is no target or the target is not a
 * FrameworkElement.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public class ViewModelMarkupExtension : MarkupExtension
    {
        public string ViewModelFullName { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            {
                var targetObject = serviceProvider as IProvideValueTarget;
                // The service provider is cast directly; anything that is not an
                // IProvideValueTarget yields null.
                if (targetObject == null)
                {
                    return null;
                }

                var targetElement = targetObject.TargetObject as FrameworkElement;
                if (targetElement == null)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(ViewModelFullName))
                {
                    var targetTypeFullName = targetElement.GetType().FullName;

                    // A type name ending in "View" gets "Model" appended, and any other name gets
                    // "ViewModel". For example, "A.LoginView" becomes "A.LoginViewModel" and
                    // "A.LoginWindow" becomes "A.LoginWindowViewModel".
                    return targetTypeFullName.EndsWith("View")
                        ? ViewModelLocator.LocateViewModel(targetTypeFullName + "Model")
                        : ViewModelLocator.LocateViewModel(targetTypeFullName + "ViewModel");
                }

                // An explicit name overrides the derived one; an unknown type name yields null
                // from the locator.
                return ViewModelLocator.LocateViewModel(ViewModelFullName);
            }
        }
    }
}
