using System.Windows;
using System.Windows.Interactivity;

namespace Dranetia.Phoenix.Common.Behaviors
{
    /// <summary>
    /// Closes its window when <see cref="CloseTrigger"/> becomes true, so that a view model can close the view it does
    /// not know.
    /// </summary>
    public class CloseWindowBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty CloseTriggerProperty =
            DependencyProperty.Register(nameof(CloseTrigger), typeof(bool), typeof(CloseWindowBehavior),
                new PropertyMetadata(false, (d, e) => ((CloseWindowBehavior)d).OnCloseTriggerChanged()));

        public bool CloseTrigger
        {
            get { return (bool)GetValue(CloseTriggerProperty); }
            set { SetValue(CloseTriggerProperty, value); }
        }

        private void OnCloseTriggerChanged()
        {
            if (CloseTrigger)
            {
                AssociatedObject?.Close();
            }
        }
    }
}
