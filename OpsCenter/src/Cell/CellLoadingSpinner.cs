using System.Windows;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    public class CellLoadingSpinner : CellLoadingSpinnerBase
    {
        /// <summary>
        /// Holds the panel the spinner is shown over; the default is null until it is bound.
        /// </summary>
        public static readonly DependencyProperty OverlayPanelProperty = DependencyProperty.Register(nameof(OverlayPanel), typeof(IOverlayPanel), typeof(CellLoadingSpinner), 
			new FrameworkPropertyMetadata(null));

        public CellLoadingSpinner()
        {
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        public IOverlayPanel OverlayPanel
        {
            get => (IOverlayPanel) base.GetValue(OverlayPanelProperty);
            set => base.SetValue(OverlayPanelProperty, value);
        }
    }
}
