/*
 * Code-behind for the network path view, which exposes the template's password box through the
 * IHaveMaskedText interface so outer code can read or clear the masked text.
 */
using System.Windows.Controls;
using System.Windows;
using Dranetia.Phoenix.Common.Components;


namespace Dranetia.Phoenix.DrareDor.Components
{
    public partial class NetworkPathView : UserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkPathView()
        {
            this.InitializeComponent();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Returns the named PART_PasswordBox element itself, typed only as IHaveMaskedText.
        /// </summary>
        public IHaveMaskedText PasswordProvider
        {
            get { return PART_PasswordBox; }
        }

        #endregion
    }
}
