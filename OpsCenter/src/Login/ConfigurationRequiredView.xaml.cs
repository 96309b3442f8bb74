/*
 * Code-behind for the view that asks for configuration; it moves keyboard focus to its
 * show-configuration button whenever the control becomes visible. InvalidSecurityIdEventHandler is
 * a trigger action targeting that view, and it does the same focus move when fired, but only while
 * the view is visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Interaction logic for ConfigurationRequiredView.xaml
    /// </summary>
    public partial class ConfigurationRequiredView : UserControl
    {
        public ConfigurationRequiredView()
        {
            InitializeComponent();
        }
               
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                this.ShowConfigurationButton.DispatcherFocus(this.Dispatcher);
            }
        }
    }

    public class InvalidSecurityIdEventHandler : TargetedTriggerAction<ConfigurationRequiredView>
    {
        protected override void Invoke(object parameter)
        {
            if (this.Target.IsVisible)
            {
                this.Target.ShowConfigurationButton.DispatcherFocus(this.Dispatcher);
            }
        }
    }
}
