using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Used for all the resizeable controls on a screen these included sections and any other future UI element
    /// </summary>
    public class ElementBase : Grid
    {
        public static readonly DependencyProperty ChromaKeyProperty =
            DependencyProperty.Register(nameof(ChromaKey), typeof(Brush), typeof(ElementBase));

        public Brush ChromaKey
        {
            get => (Brush) GetValue(ChromaKeyProperty);
            set => SetValue(ChromaKeyProperty, value);
        }

        public event EventHandler<UpdateRequestedEventArgs> UpdateRequested;

        /// <summary>
        /// A null sender is replaced by this element, so handlers always receive a sender.
        /// </summary>
        public void OnUpdateRequested(object sender, UpdateRequestedEventArgs args)
        {
            UpdateRequested?.Invoke(sender ?? this, args);
        }

        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>The panel the element's content is drawn on; a proxy draws on its overlay window's panel.</summary>
        protected virtual Panel Panel => this;
    }
}
