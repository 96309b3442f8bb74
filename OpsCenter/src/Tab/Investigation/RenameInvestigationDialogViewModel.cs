using System;

using GalaSoft.MvvmLight.Command;

using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
	using System.Linq;
	using System.Threading.Tasks;

	using GalaSoft.MvvmLight.Messaging;

	using Dranetia.Phoenix.Common;
	using Dranetia.Phoenix.Common.Logging;
	using Dranetia.Phoenix.Common.Resources;

	public class RenameInvestigationDialogViewModel : SeViewModelBase
	{
		private readonly IWorkspaceManager _workspaceManager;
		private readonly IGlobalWindowManager _globalWindowManager;

		public const string TAB_VIEW_MODEL_KEY = "tabViewModel";

		private readonly TabViewModel _tabViewModel;

		#region Bindable Properties

		private string _name;
		private bool _isWarningVisible;
		private string _warningText;

		#endregion Bindable Properties

		public RenameInvestigationDialogViewModel(ViewModelContext viewModelContext, 
			IWorkspaceManager workspaceManager,
			IGlobalWindowManager globalWindowManager) : base(viewModelContext)
		{
			// The tab comes from the context parameters under TAB_VIEW_MODEL_KEY, so it can be
			// null if the caller did not supply it.
			_tabViewModel = Context.GetParam<TabViewModel>(TAB_VIEW_MODEL_KEY);
			_workspaceManager = workspaceManager;
			_globalWindowManager = globalWindowManager;
			InvestigationSaveCommand = new RelayCommand(ExecuteInvestigationSaveCommand);
			CancelCommand = new RelayCommand(ExecuteCancelCommand);

			// The dialog closes when a TabSavedMessage arrives, and Cleanup removes this
			// registration.
			Messenger.Default.Register<TabSavedMessage>(this, ReceiveTabSavedMessage);

			// This has to run last, because setting Name triggers ValidateUI, which reads
			// _workspaceManager and _tabViewModel.
			SetPredefinedValues();
		}

		#region Bindable Properties

		/// <summary>
		/// Bindable property for name
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if(_name != value)
				{
					_name = value;
					RaisePropertyChanged(() => Name);

					// Validation runs on every change, so the warning follows the user's typing;
					// assigning the same value skips it.
					ValidateUI();
				}
			}
		}

		/// <summary>
		/// Bindable property for the visibility of warning message
		/// </summary>
		public bool IsWarningVisible
		{
			get
			{
				return _isWarningVisible;
			}
			set
			{
				if(_isWarningVisible != value)
				{
					_isWarningVisible = value;
					RaisePropertyChanged(() => IsWarningVisible);
				}
			}
		}

		public string WarningText
		{
			get
			{
				return _warningText;
			}
			set
			{
				if(_warningText != value)
				{
					_warningText = value;
					RaisePropertyChanged(() => WarningText);
				}
			}
		}

		#endregion

		#region Commands

		public RelayCommand InvestigationSaveCommand { get; private set; }

		public RelayCommand CancelCommand { get; private set; }

		#endregion

		#region Private methods


		/// <summary>
		/// Validates the fields
		/// </summary>
		private void ValidateUI()
		{
			IsWarningVisible = false;

			var trimmedName = string.Empty;
			if(!string.IsNullOrEmpty(Name))
			{
				trimmedName = Name.Trim();
			}

			// Null, empty and whitespace-only names all end up here, since "   " trims to "".
			if(string.IsNullOrEmpty(trimmedName))
			{
				WarningText = PhoenixStrings.NameEmptyFieldValidation;
				IsWarningVisible = true;
				return;
			}

			// Check for other tab names with same name and make sure it doesn't match
			// our tab definition... that doesn't count as a duplicate.
			if(_workspaceManager.TabDefinitions.Where(i => i.Name.ToLower() == trimmedName.ToLower() && i.TabID != _tabViewModel.TabDefinition.TabID).Count() > 0)
			{
				// The comparison ignores case and trims only the typed name, so " site a " clashes
				// with another tab named "Site A".
				WarningText = PhoenixStrings.TabSaveAsWindowExistingNameWarning;
				IsWarningVisible = true;
				return;
			}
		}

		/// <summary>
		/// This will be called when save button is clicked
		/// </summary>
		private void ExecuteInvestigationSaveCommand()
		{
			if (ValidateOnSave())
			{
			    // The dialog stays open here and closes only once a TabSavedMessage is received.
			    Log.DebugFormat("InvestigationSaveCommand({0})", _tabViewModel.DisplayName);
                // We are about to tell the background to save itself, so set the name of the real tab def so it knows to use it.  
				_tabViewModel.TabDefinition.Name = Name;
				// Tell the TabManager to save this tab
				Messenger.Default.Send(new TabSavingMessage(_tabViewModel, null, null));
			}
		}

	    private async void ExecuteCancelCommand()
	    {
		// The tab gives up its pending save before the dialog closes.
		_tabViewModel.CancelTabSave();
		await CloseDialog();
	    }

	    /// <summary>
		/// Validates the fields before saving
		/// </summary>
		/// <returns></returns>
		private bool ValidateOnSave()
		{
			// A missing tab marks the result invalid, but the name is still checked so the
			// empty-name warning can appear.
			bool isValid = true;
			if(_tabViewModel == null)
			{
				Log.Debug("InvestigationSaveCommand() validation error. TabViewModel cannot be empty.");
				isValid = false;
			}

			var trimmedName = string.Empty;
			if(!string.IsNullOrEmpty(Name))
			{
				trimmedName = Name.Trim();
			}

			if(string.IsNullOrEmpty(trimmedName))
			{
				WarningText = PhoenixStrings.NameEmptyFieldValidation;
				IsWarningVisible = true;
				isValid = false;
				return isValid;
			}

			return isValid;
		}

		private async void ReceiveTabSavedMessage(TabSavedMessage obj)
		{
			await CloseDialog();
		}

		/// <summary>
		/// The window manager closes the dialog by its type, not by this instance.
		/// </summary>
		private async Task CloseDialog()
		{
			await _globalWindowManager.CloseOpenedWindows<RenameInvestigationDialog>(true);
		}

		private void SetPredefinedValues()
		{
			if(_tabViewModel == null || _tabViewModel.TabDefinition == null)
			{
				return;
			}

			// The default name depends on whether the tab is an investigation.
			var defaultName = _tabViewModel.TabDefinition.TabType == Serenity.Interfaces.Custom.TabType.Investigation
								  ? PhoenixStrings.SavedInvestigationName
								  : PhoenixStrings.SavedTabName;

			// A tab with an empty TabID keeps the generic default; any other tab keeps its current
			// name.
			if(_tabViewModel.TabDefinition.TabID != Guid.Empty)
			{
				defaultName = _tabViewModel.TabDefinition.Name;
			}

			// Assigning through the property runs validation, so the warning matches the initial
			// name.
			Name = defaultName;
		}

		/// <summary>
		/// This is called before the instance of viewmodel is destroyed
		/// </summary>
		public override void Cleanup()
		{
			// Unregistering stops a later TabSavedMessage from reaching this discarded dialog.
			Messenger.Default.Unregister<TabSavedMessage>(this);
			base.Cleanup();
		}

		#endregion
	}
}
