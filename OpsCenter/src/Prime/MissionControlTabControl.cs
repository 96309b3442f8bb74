/*
 * A tab control that exposes the view model of the tab whose content is showing, so other bindings
 * can follow the active tab without knowing the tab structure.
 */
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime
{
    public class MissionControlTabControl : DranetiaTabControl
    {
        static MissionControlTabControl()
        {
            // Uses its own default style instead of the one inherited from DranetiaTabControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MissionControlTabControl), new FrameworkPropertyMetadata(typeof(MissionControlTabControl)));
        }

        public MissionControlTabControl()
        {
            // Binds ActiveTabViewModel to this control's own SelectedContent.DataContext, so the
            // property follows the selected tab's content as the selection changes.
            this.CreateBindingForProperty(ActiveTabViewModelProperty, "SelectedContent.DataContext", this);
        }

        /// <summary>
        /// Registered with no default value, so it stays null until selected content supplies a
        /// data context.
        /// </summary>
        public static readonly DependencyProperty ActiveTabViewModelProperty = DependencyProperty.Register(nameof(ActiveTabViewModel), typeof(CommonViewModelBase), typeof(MissionControlTabControl), new FrameworkPropertyMetadata());

        public CommonViewModelBase ActiveTabViewModel
        {
            get => (CommonViewModelBase)this.GetValue(ActiveTabViewModelProperty);
            set => SetValue(ActiveTabViewModelProperty, value);
        }
    }
}
