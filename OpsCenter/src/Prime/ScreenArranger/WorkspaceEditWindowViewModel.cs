/*
 * Backs a dialog that creates or edits a workspace preset's name, keyboard shortcut and global
 * flag. The constructor either builds a blank workspace (AddNew) or wraps the given one (Edit),
 * then fills the shortcut list and selects the current shortcut. Choosing a shortcut re-checks
 * whether another workspace already uses it. Saving checks for a duplicate name and asks the user
 * to confirm one. If the shortcut is taken, it asks the manager to overwrite the other holders. It
 * then copies the edited values into the model and saves it. Finally it closes the window, or
 * keeps it open and focuses the name field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Shared.Util;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    public class WorkspaceEditWindowViewModel : SeViewModelBase
    {
        #region Fields

        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ISecurityManager _securityManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private string _name;
        /// <summary>
        /// Position in Shortcuts; 0 is the placeholder entry, which means no shortcut.
        /// </summary>
        private int _keyboardShortcutIndex;
        private bool _saveAsGlobalWorkspace;
        private IList<string> _shortcuts;
        /// <summary>
        /// Result of the last UpdateIsShortcutAlreadyUsed call; saving recomputes it before acting
        /// on it.
        /// </summary>
        private bool _isShortcutAlreadyUsed;
        private bool _isProcessing;
        private EditMode _editMode;

        #endregion

        #region Properties

        /// <summary>
        /// The model being edited; the edited values are written into it only inside
        /// ExecuteSaveCommand, so cancelling leaves it untouched by this view model.
        /// </summary>
        public WorkspaceDefinitionModel WorkspaceDefinition { get; }

        public IAsyncCommand<IWorkspaceEditWindow> SaveCommand { get; }

        public RelayCommand<ICloseable> CancelCommand { get; }

        [Required(AllowEmptyStrings = false, ErrorMessage = "Workspace name is required.")]
        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public int KeyboardShortcutIndex
        {
            get => _keyboardShortcutIndex;
            set
            {
                // The in-use check runs only when Set reports that the index actually changed.
                if (Set(ref _keyboardShortcutIndex, value))
                {
                    UpdateIsShortcutAlreadyUsed();
                }
            }
        }

        public bool SaveAsGlobalWorkspace
        {
            get => _saveAsGlobalWorkspace;
            set => Set(ref _saveAsGlobalWorkspace, value);
        }

        public IList<string> Shortcuts
        {
            get => _shortcuts;
            private set => Set(ref _shortcuts, value);
        }

        public bool IsShortcutAlreadyUsed
        {
            get => _isShortcutAlreadyUsed;
            set => Set(ref _isShortcutAlreadyUsed, value);
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set => Set(ref _isProcessing, value);
        }

        /// <summary>
        /// Index 0 (the placeholder) and negative values map to null, meaning no shortcut; any
        /// other index reads the entry at that position.
        /// </summary>
        private string KeyboardShortcut => KeyboardShortcutIndex <= 0 ? null : Shortcuts.Get(KeyboardShortcutIndex);

        public EditMode EditMode
        {
            get => _editMode;
            private set => Set(ref _editMode, value);
        }

        #endregion

        #region Constructors

        public WorkspaceEditWindowViewModel(WorkspaceDefinitionModel workspaceDefinition, IKeyboardShortcutManager keyboardShortcutManager,
                                                IWorkspaceManager workspaceManager, ISecurityManager securityManager, IGlobalWindowManager globalWindowManager)
        {
            _keyboardShortcutManager = keyboardShortcutManager;
            _workspaceManager = workspaceManager;
            _securityManager = securityManager;
            _globalWindowManager = globalWindowManager;

            // No workspace given means the dialog is creating one. It gets Guid.Empty as its Id, a
            // default name, an empty window list, and is marked dirty.
            if (workspaceDefinition == null)
            {
                var wd = _workspaceManager.CreateWorkspace();
                wd.Id = Guid.Empty;
                wd.Name = PhoenixStrings.NewSavedWorkspace;
                wd.WorkspacePresetIndex = 0;
                wd.PrimeWindow = _workspaceManager.CreateWindow();
                wd.Windows = new List<ISerWindow>();

                var savedWorkspaceDefinition = new WorkspaceDefinitionModel(wd, _workspaceManager.CurrentUser, _securityManager.SerSystem) { IsDirty = true };
                WorkspaceDefinition = savedWorkspaceDefinition;
                EditMode = EditMode.AddNew;
            }
            else
            {
                WorkspaceDefinition = workspaceDefinition;
                EditMode = EditMode.Edit;
            }

            SaveCommand = new AsyncDelegateCommand<IWorkspaceEditWindow>(ExecuteSaveCommand, CanExecuteSaveCommand);
            CancelCommand = new RelayCommand<ICloseable>((o) =>
            {
                o?.Close();
            }, (o) =>
            {
                return true;
            });

            // Captured before the list is built so that the workspace's current shortcut stays
            // selectable even if the manager does not offer it.
            var existingKeyboardShortcut = WorkspaceDefinition.KeyboardShortcut;
            Shortcuts = _keyboardShortcutManager.GetKeyboardShortcutsForTabsAndWorkspaces().ToList();
            
            if (existingKeyboardShortcut.HasValue() && !_shortcuts.Contains(existingKeyboardShortcut))
            {
                Shortcuts.AddHead(existingKeyboardShortcut);
            }

            // The placeholder must end up at index 0, which KeyboardShortcut treats as no
            // shortcut. It is added after the existing shortcut so that it lands ahead of that
            // shortcut.
            Shortcuts.AddHead(PhoenixStrings.ShortcutComboBoxDefaultText);

            Name = WorkspaceDefinition.Name;
            // A null or missing shortcut gives -1 from IndexOf, which is then reset to the
            // placeholder at 0.
            KeyboardShortcutIndex = Shortcuts.IndexOf(existingKeyboardShortcut);

            if (KeyboardShortcutIndex < 0)
            {
                KeyboardShortcutIndex = 0;
            }

            SaveAsGlobalWorkspace = WorkspaceDefinition.SaveAsGlobalWorkspace;
        }

        #endregion

        /// <summary>
        /// Save is enabled only while ValidateObject passes.
        /// </summary>
        private bool CanExecuteSaveCommand(IWorkspaceEditWindow obj)
        {
            return ValidateObject();
        }

        private async Task ExecuteSaveCommand(IWorkspaceEditWindow obj)
        {
            // Defaults to true, so the window also closes after an exception, once the error
            // dialog has been shown; only a declined duplicate name keeps it open.
            var closeWindow = true;
            var focusNameField = false;

            IsProcessing = true;

            try
            {
                // Returning here still runs the finally block, which keeps the window open and
                // focuses the name field.
                if (!DuplicateNameValidation())
                {
                    closeWindow = false;
                    focusNameField = true;
                    return;
                }

                // Recomputed here because SaveAsGlobalWorkspace may have changed since the index
                // was last set, and that setter does not re-run the check.
                UpdateIsShortcutAlreadyUsed();

                if (IsShortcutAlreadyUsed)
                {
                    // Describes the shortcut being taken over, its scope (global or personal, from
                    // the current flag) and this workspace's owner for
                    // OverwriteWorkspaceShortcuts.
                    var overwritePresetShortcutRequest = new OverwritePresetShortcutRequest
                    {
                        Shortcut = KeyboardShortcut,
                        Type = SaveAsGlobalWorkspace ? PresetShortcutType.GlobalShortcut : PresetShortcutType.PersonalShortcut,
                        Owner = WorkspaceDefinition.Owner
                    };
                    await _workspaceManager.OverwriteWorkspaceShortcuts(new List<OverwritePresetShortcutRequest>() { overwritePresetShortcutRequest });
                }

                // The edited values reach the model only after both checks and the overwrite call;
                // if an earlier step throws, the model keeps its old values.
                WorkspaceDefinition.Name = Name;
                WorkspaceDefinition.KeyboardShortcut = KeyboardShortcut;
                WorkspaceDefinition.SaveAsGlobalWorkspace = SaveAsGlobalWorkspace;

                await _workspaceManager.SaveWorkspacesAsync(new List<WorkspaceDefinitionModel>() { WorkspaceDefinition });
            }
            catch (Exception ex)
            {
                // Failures from either manager call end up here: they are logged and reported in
                // an error dialog with a fixed width of 300.
                Log.DebugException(ex);
                _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel(PhoenixStrings.ErrorLabel, PhoenixStrings.WorkspaceSaveFailedTitle, null, 300));
            }
            finally
            {
                // Runs on every path, including the early return for a declined duplicate name.
                IsProcessing = false;

                if (closeWindow)
                {
                    obj?.Close();
                }
                else if (focusNameField)
                {
                    obj?.FocusNameField();
                }
            }
        }

        /// <summary>
        /// Flags the shortcut only when one is selected and IsDifferent from the one stored on the
        /// workspace. The query passes the global flag, this workspace's Id and owner, and limits
        /// the search to workspaces.
        /// </summary>
        private void UpdateIsShortcutAlreadyUsed()
        {
            var isshortcutAlreadyUsed = false;

            if (KeyboardShortcut.HasValue() && KeyboardShortcut.IsDifferent(WorkspaceDefinition.KeyboardShortcut))
            {
                isshortcutAlreadyUsed = _workspaceManager.IsKeyboardShortcutInUse(KeyboardShortcut,
                                                                    SaveAsGlobalWorkspace,
                                                                    WorkspaceDefinition.Id,
                                                                    WorkspaceDefinition.Owner,
                                                                    KeyboardShortcutSearchOptions.WorkspacesOnly);
            }

            IsShortcutAlreadyUsed = isshortcutAlreadyUsed;
        }

        /// <summary>
        /// Returns true when no other workspace has the same name, or when the user picks Save in
        /// the warning dialog. Returns false when the user picks the edit button or dismisses the
        /// dialog.
        /// </summary>
        private bool DuplicateNameValidation()
        {
            var duplicateName = _workspaceManager.WorkspaceDefinitions.Any(w =>
            {
                // Other workspaces are identified by a different Id. Names are compared
                // case-insensitively under the current culture, so editing "Morning" while another
                // workspace is named "morning" counts as a duplicate.
                return !Equals(WorkspaceDefinition.Id, w.Id) && string.Equals(Name, w.Name, StringComparison.CurrentCultureIgnoreCase);
            });

            if (duplicateName)
            {
                var overwriteResponse = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.ConfirmationWindowTitle,
                                                                                  string.Format(PhoenixStrings.SaveWorkspaceWithExistingNameWarning, Name.ToLower()),
                                                                                  new DialogButtonModel(PhoenixStrings.SaveButton),
                                                                                  new DialogButtonDefaultCancel(PhoenixStrings.EditDataButton)));

                // A null dialog result, as from dismissing the dialog, is treated the same as
                // declining.
                if (overwriteResponse ?? false)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
