using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Base class for elements that do not require a proxy to be rendered.
    /// </summary>
    public class ElementNoProxy : ElementBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementNoProxy" /> class.
        /// Constructor.
        /// </summary>
        public ElementNoProxy()
        {
            // The binding waits for Loaded rather than being made in the constructor, so it is set
            // once the element is in the tree.
            Loaded += ElementNoProxy_Loaded;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handler for Loaded event.  Set up the binding for an element with no proxy.
        /// This will set up the necssary binding for the Background to be bound to the ChromaKey
        /// color.  This has to be done here as it cannot be done in the base elemnet class because
        /// it cannot reference the Panel.Color.  Setting up this binding earlier will generate
        /// a compile time error.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ElementNoProxy_Loaded(object sender, RoutedEventArgs e)
        {
            // The source is the ChromaKey value read when this handler runs. Changes made to
            // ChromaKey afterwards do not flow through this binding.
            Binding binding = new Binding
                                  {
                                      Source = ChromaKey
                                  };
            // The background takes the chroma key colour, which lets this area show through as
            // keyed.
            SetBinding(System.Windows.Controls.Panel.BackgroundProperty, binding);
        }

        #endregion
    }
}
