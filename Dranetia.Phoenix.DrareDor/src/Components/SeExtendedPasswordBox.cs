/*
 * Password box that supplies its own clear command. A default command that empties Text is created
 * after the template is applied, unless a ClearPasswordCommand was already assigned, for example
 * by a binding or style.
 */
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components;

namespace Dranetia.Phoenix.DrareDor.Components
{
    public class SeExtendedPasswordBox : SePasswordBox
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SeExtendedPasswordBox()
        {

        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Keeps any command supplied from outside and only fills in the default when none is
            // set.
            if (ClearPasswordCommand == null)
            {
                ClearPasswordCommand = new RelayCommand(ExecuteClearCommand);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Command to handle clear functionality
        /// </summary>
        public ICommand ClearPasswordCommand
        {
            get => (ICommand)GetValue(ClearPasswordCommandProperty);
            set => SetValue(ClearPasswordCommandProperty, value);
        }

        public static DependencyProperty ClearPasswordCommandProperty =
            DependencyProperty.Register(nameof(ClearPasswordCommand), typeof(ICommand), typeof(SeExtendedPasswordBox), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Execute the clear command
        /// </summary>
        public void ExecuteClearCommand()
        {
            // Clearing goes through the inherited Text property, so it behaves exactly as if the
            // user had emptied the box.
            Text = string.Empty;
        }

        #endregion
    }
}
