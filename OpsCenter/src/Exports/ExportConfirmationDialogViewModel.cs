using System;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.ViewModel;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// ViewModel used to provide a confirmation dialog when deleting an export file
  /// </summary>
  public class ExportConfirmationDialogViewModel : SeViewModelBase
  {
    private bool _isBusy;
    private bool _isDisplayed;
    private string _messageText;
    private string _exportName;
    /// <summary>
    /// Defaults used until the six-argument ShowDialog overrides them; the shorter overload never
    /// resets them, so custom button text carries over to later dialogs.
    /// </summary>
    private string _yesCommandButtonContent =  PhoenixStrings.YesButtonContent;
    private string _noCommandButtonContent = PhoenixStrings.NoButtonContent;
    private string _actionModifierCheckBoxContent;
    /// <summary>
    /// Defaults to Visible (the enum's zero value) until ActionModifierCheckBoxContent is first
    /// set.
    /// </summary>
    private Visibility _actionModifierCheckBoxVisibility;
    private bool _actionModifierCheckBoxIsChecked;

    public ExportConfirmationDialogViewModel()
    {
      YesCommand = new AsyncDelegateCommand(ExecuteYesCommand, CanExecuteYesCommand);
      NoCommand = new AsyncDelegateCommand(ExecuteNoCommand, CanExecuteNoCommand);
    }

    /// <summary>
    /// The display status of the confirmation dialog
    /// </summary>
    public bool IsDisplayed
    {
      get { return _isDisplayed; }
      set { Set(ref _isDisplayed, value); }
    }

    /// <summary>
    /// The message text that explains the action occurring in the dialog
    /// </summary>
    public string MessageText
    {
      get { return _messageText; }
      set { Set(ref _messageText, value); }
    }

    /// <summary>
    /// The name of the export for a deleting an export file
    /// </summary>
    public string ExportName
    {
      get { return _exportName; }
      set { Set(ref _exportName, value); }
    }

    /// <summary>
    /// The content of the Yes command button
    /// </summary>
    public string YesCommandButtonContent
    {
      get { return _yesCommandButtonContent; }
      set { Set(ref _yesCommandButtonContent, value); }
    }

    /// <summary>
    /// The content of the No command button
    /// </summary>
    public string NoCommandButtonContent
    {
      get { return _noCommandButtonContent; }
      set { Set(ref _noCommandButtonContent, value); }
    }

    /// <summary>
    /// The content of the ActionModifier checkbox
    /// </summary>
    public string ActionModifierCheckBoxContent
    {
      get { return _actionModifierCheckBoxContent; }
      set
      {
        // Visibility follows the content: null hides the checkbox (space kept, Hidden not
        // Collapsed), any other value, including empty, shows it.
        Set(ref _actionModifierCheckBoxContent, value);
        if (_actionModifierCheckBoxContent == null)
        {
          ActionModifierCheckBoxVisibility = Visibility.Hidden;
        }
        else
        {
          ActionModifierCheckBoxVisibility = Visibility.Visible;
        }
      }
    }

    /// <summary>
    /// Visibility flag for the action modifier checkbox
    /// </summary>
    public Visibility ActionModifierCheckBoxVisibility
    {
      get { return _actionModifierCheckBoxVisibility; }
      set { Set(ref _actionModifierCheckBoxVisibility, value); }
    }

    /// <summary>
    /// IsChecked state for the action modifier checkbox
    /// </summary>
    public bool ActionModifierCheckBoxIsChecked
    {
      get { return _actionModifierCheckBoxIsChecked; }
      set { Set(ref _actionModifierCheckBoxIsChecked, value); }
    }

    /// <summary>
    /// Flag indicating whether or not an action is currently being performed
    /// </summary>
    public bool IsBusy
    {
      get { return _isBusy; }
      set { Set(ref _isBusy, value); }
    }

    /// <summary>
    /// Command which is invoked when the Yes button is clicked
    /// </summary>
    public IAsyncCommand YesCommand { get; private set; }

    /// <summary>
    /// Command which is invoked when the No button is clicked
    /// </summary>
    public IAsyncCommand NoCommand { get; private set; }

    /// <summary>
    /// Function invoked when the Yes command is invoked
    /// </summary>
    public Func<Task> YesAction { get; private set; }

    /// <summary>
    /// Function invoked when the No command is invoked
    /// </summary>
    public Func<Task> NoAction { get; private set; }

    /// <summary>
    /// Both buttons are disabled while either action runs, so a second click cannot start another
    /// action concurrently.
    /// </summary>
    private bool CanExecuteNoCommand()
    {
      return !IsBusy;
    }

    private bool CanExecuteYesCommand()
    {
      return !IsBusy;
    }

    /// <summary>
    /// If NoAction throws, CloseDialog is skipped and the dialog stays open, but finally still
    /// clears IsBusy so the buttons re-enable.
    /// </summary>
    private async Task ExecuteNoCommand()
    {
      IsBusy = true;
      try
      {
        if (NoAction != null)
        {
          await NoAction();
        }
        CloseDialog();
      }
      finally
      {
        IsBusy = false;
      }
    }

    /// <summary>
    /// Same rule as No: the dialog closes only after YesAction completes without throwing; a null
    /// action just closes it.
    /// </summary>
    private async Task ExecuteYesCommand()
    {
      IsBusy = true;
      try
      {
        if (YesAction != null)
        {
          await YesAction();
        }
        CloseDialog();
      }
      finally
      {
        IsBusy = false;
      }
    }

    private void CloseDialog()
    {
      IsDisplayed = false;
    }

    /// <summary>
    /// This function will display a custom confirmation dialog with a 
    /// user configurable message
    /// </summary>
    /// <param name="messageText">Message that explains the action required</param>
    /// <param name="exportName">optional parameter to provide the export name in the message</param>
    /// <param name="yesAction">The action to take when the Yes button is clicked</param>
    /// <param name="noAction">The action to take when the No button is clicked</param>
    /// <param name="actionModifierText">optional parameter to provide a checkbox 'do this also' modifier 
    /// with provided text</param>
    public void ShowDialog(string messageText, string exportName, Func<Task> yesAction, Func<Task> noAction, string actionModifierText = null)
    {
      MessageText = messageText;
      ExportName = exportName;
      YesAction = yesAction;
      NoAction = noAction;
      // The checkbox is reset to unchecked on every showing so a previous choice is never applied
      // to a new action.
      ActionModifierCheckBoxIsChecked = false;
      // Passing null (the default) hides the modifier checkbox.
      ActionModifierCheckBoxContent = actionModifierText;
      // Set last so every bound property is already in place when the dialog becomes visible.
      IsDisplayed = true;
    }

    /// <summary>
    /// This function will display a custom confirmation dialog with a 
    /// user configurable message and user configurable dialog button text
    /// </summary>
    /// <param name="messageText">Message that explains the action required</param>
    /// <param name="yesButtonContent">alternate text for the Yes Action Button</param>
    /// <param name="noButtonContent">alternate text for the No Action Button</param>
    /// <param name="exportName">optional parameter to provide the export name in the message</param>
    /// <param name="yesAction">The action to take when the Yes button is clicked</param>
    /// <param name="noAction">The action to take when the No button is clicked</param>
    public void ShowDialog(string messageText, string exportName, string yesButtonContent, string noButtonContent, Func<Task> yesAction, Func<Task> noAction)
    {
      MessageText = messageText;
      ExportName = exportName;
      YesAction = yesAction;
      NoAction = noAction;
      // These button texts persist after this dialog closes, because the other overload does not
      // restore the defaults.
      YesCommandButtonContent = yesButtonContent;
      NoCommandButtonContent = noButtonContent;
      // This overload never offers the modifier checkbox.
      ActionModifierCheckBoxContent = null;
      IsDisplayed = true;
    }
  }
}
