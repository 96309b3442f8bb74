/*
 * Holds the state for a dialog that lists actionable items under one or two buttons. The
 * constructor checks the buttons and makes the last one the default when none is marked. It then
 * wraps each button's command in a relay command. Pressing a button raises CloseDialogEvent and
 * then runs that button's own command. Emptying the item list also raises CloseDialogEvent,
 * through DispatchHelper.DispatchIfNeeded with the current Application.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Dialogs
{
    public class ActionableItemDialogViewModel : DialogViewModelBase
    {      
        public RelayCommand Button1Command { get; private set; }
        public RelayCommand Button2Command { get; private set; }

        public DialogButtonModel Button1 { get; private set; }
        public DialogButtonModel Button2 { get; private set; }

        public ObservableCollection<IActionableItem> DialogItems { get; set; }

        public event EventHandler<EventArgs> CloseDialogEvent;

        public ActionableItemDialogViewModel(
            string dialogTitle,
            ObservableCollection<IActionableItem> items,
            Action itemAction,
            double dialogWidth,
            params DialogButtonModel[] buttons)
        {
            // A null or empty button array is rejected, so at least one button must be supplied.
            if ((buttons == null) || (buttons.Length == 0))
            {
                throw new ArgumentNullException("A minimum of 1 button is needed.");
            }

            // Three or more buttons are rejected because only Button1 and Button2 are exposed.
            if (buttons.Length >= 3)
            {
                throw new ArgumentOutOfRangeException("A maximum of 2 buttons is supported.");
            }

            // A single pass tracks the default and cancel flags and records the index of the
            // cancel button. A second button with either flag throws ArgumentException.
            bool defaultFound = false;
			bool cancelFound = false;
			int cancelPosition = 0;
			int loopCount = 0;
            foreach (DialogButtonModel button in buttons)
            {
                if (button.DefaultButton == true)
                {
                    if (defaultFound == true)
                    {
                        throw new ArgumentException("There can only be one default button.");
                    }

                    defaultFound = true;
                }

				if (button.CancelButton == true)
				{
					if (cancelFound == true)
					{
						throw new ArgumentException("There can only be one cancel button.");
					}

					cancelFound = true;
					cancelPosition = loopCount;
				}

				loopCount++;
            }

            // If there isn't a default set one for consistency.
            if (defaultFound != true)
            {
				// Only the last button is promoted. For [Yes, No(cancel)] the cancel index is 1,
				// which equals Length - 1, so No becomes a DialogButtonDefaultCancel. For
				// [Yes(cancel), No], No becomes a plain DialogButtonDefault. The new model keeps
				// Text and Command and is written back into the passed array itself.
				if (cancelFound == true && buttons.Length - 1 == cancelPosition)
				{
					buttons[buttons.Length - 1] = new DialogButtonDefaultCancel(buttons[buttons.Length - 1].Text, buttons[buttons.Length - 1].Command);
				}
				else
				{
					buttons[buttons.Length - 1] = new DialogButtonDefault(buttons[buttons.Length - 1].Text, buttons[buttons.Length - 1].Command);
				}
            }

            DialogTitle = dialogTitle;
            DialogItems = items;
            DialogWidth = dialogWidth;

            // Collect the buttons passed in
            if (buttons.Length >= 1)
            {
                Button1 = buttons[0];
            }

            if (buttons.Length >= 2)
            {
                Button2 = buttons[1];
            }

            // The lambdas read Button1 and Button2 when invoked. With a single button, Button2
            // stays null, so Button2Command only raises the close event.
            Button1Command = new RelayCommand(() => ExecuteButtonCommand(Button1?.Command));
            Button2Command = new RelayCommand(() => ExecuteButtonCommand(Button2?.Command));
                     
            // items must not be null here. The handler closes the dialog once the collection
            // becomes empty.
            DialogItems.CollectionChanged += DialogItems_CollectionChanged;
        }

        private void DialogItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This fires on any change that leaves the list empty, such as removing the last item
            // or a Clear, and only when a listener is attached.
            if ((DialogItems.Count == 0) && (CloseDialogEvent != null))
            {
                DispatchHelper.DispatchIfNeeded(Application.Current, () => {
                    CloseDialogEvent(this, null);
                });
            }
        }

        /// <summary>
        /// Same as the main constructor, with a width of 400.
        /// </summary>
        public ActionableItemDialogViewModel(string dialogTitle,
                                    ObservableCollection<IActionableItem> items,
                                    Action itemAction,
                                    params DialogButtonModel[] buttons) :
            this (dialogTitle, items, itemAction, 400d, buttons)
        {
            //start up delegated to this()
        }

        private void ExecuteButtonCommand(System.Windows.Input.ICommand buttonCallbackCommand)
        {
            // The close event is raised before the button's callback runs. A command whose
            // CanExecute returns false is skipped without notice, and the dialog still closes.
            if (CloseDialogEvent != null)
            {
                CloseDialogEvent(this, null);
            }

            if (buttonCallbackCommand != null && buttonCallbackCommand.CanExecute(null))
            {
                buttonCallbackCommand.Execute(null);
            }
        }
    }
}
