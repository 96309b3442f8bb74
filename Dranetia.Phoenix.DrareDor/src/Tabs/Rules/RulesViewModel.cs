/*
 * Drives the rules tab: it loads rules and situations from the Serenity client into list managers
 * and shows the rules as a filtered, sorted collection view. It runs add, duplicate, edit, save,
 * cancel and delete through async commands. Selection makes a round trip: the view's SelectedRule
 * is pushed into the rules manager, and the manager's SelectedRule change is observed, cloned into
 * OriginalSelectedRule and mirrored back as the view's current item. While IsEditMode is set, a
 * new selection is parked and passed through the unsaved-changes prompt before it is applied. The
 * save, cancel and update in-progress flags gate every Can* property, and changes to them re-raise
 * those notifications. The constructor registers the property observers that connect these paths,
 * and Cleanup unregisters them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Security.Policy;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Schedules;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Utils;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Serenity.Interfaces;

using TaskUtils = Dranetia.Phoenix.DrareDor.Utils.TaskUtils;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules
{
    /// <summary>
    /// RulesViewModel
    /// </summary>
    public class RulesViewModel : TabViewModelBase
    {
        /// <summary>
        /// A site whose Version string parses below 3.9 marks the rules manager as too old, which
        /// disables adding and duplicating rules.
        /// </summary>
        private static readonly System.Version LOWEST_SUPPORTED_VX_VERSION = new System.Version(3, 9);

        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serenityClient;
        private readonly ISiteListManager _siteManager;
        private readonly IAppEnvironment _appEnvironment;
        private readonly IRulesListManager _rulesManager;
        private readonly ICopyFileNameGenerator _copyFileNameGenerator;
        private readonly IEventTypeListManager _eventTypeListManager;

        private DrareDorRuleModel _selectedRule;
        /// <summary>
        /// Clone of the rule as it was when last selected through the rules manager;
        /// UpdateIsRuleDirty and the unsaved-changes checks compare the edited rule against it.
        /// </summary>
        private DrareDorRuleModel _originalSelectedRule;
        /// <summary>
        /// Rule the user picked while IsEditMode was true; it is applied to the rules manager only
        /// after HandleUnsavedChangesAsync has saved or cancelled the rule being edited.
        /// </summary>
        private DrareDorRuleModel _editModeSelectedRule;

        private bool _isLoadingRulesInProgress;
        private bool _isLoadingSituationsInProgress;

        private ICollectionView _rulesView;
        private bool _isEditMode;
        /// <summary>
        /// True only while EnterEditMode runs, so the SelectedRule observer applies the new
        /// selection at once instead of through the delayer.
        /// </summary>
        private bool _enteringEditMode;
        /// <summary>
        /// Raised by the SelectedRule setter during edit mode; its observer handler starts the
        /// save-or-discard flow for the parked selection.
        /// </summary>
        private bool _isEditModeSelect;

        private bool _isUpdateRuleInProgress;
        private bool _isSaveRuleInProgress;
        private bool _isCancelRuleInProgress;

        public FilterBaseModel FilterRuleModel { get; } = new FilterBaseModel();
        
        private PropertyObserver<FilterBaseModel> _filterRulesPropertyObserver;
        private PropertyObserver<IRulesListManager> _rulesListManagerPropertyObserver;
        private PropertyObserver<RulesViewModel> _rulesViewModelObserver;

        /// <summary>
        /// The 333 ms delayer defers collection refreshes after filter text changes; the 50 ms
        /// delayer defers selection changes outside edit mode.
        /// </summary>
        private readonly IActionDelayer _refreshCollectionViewDelayer;
        private readonly IActionDelayer _updateSelectedRuleDelayer;

        private readonly RuleTimeTablesViewModel _ruleTimeTablesViewModel;
        private readonly RuleTriggersViewModel _ruleTriggersViewModel;
        private readonly RuleResponseViewModel _ruleResponseViewModel;

        private bool _isRuleActive;
        private string _ruleName;
        private bool _isRuleDirty;

        #region initialization

        /// <summary>
        /// RulesViewModel constructor.
        /// </summary>
        public RulesViewModel(IGlobalWindowManager windowMgr,
            ISerenityClientService serenityClient,
            ISiteListManager siteManager,
            IRulesListManager rulesManager,
            ISchedulerFactory schedulerFactory,
            IEventTypeListManager eventTypeListManager,
            IAppEnvironment appEnvironment,
            ICopyFileNameGenerator copyFileNameGenerator) : base(siteManager)
        {
            _windowMgr = windowMgr;
            _serenityClient = serenityClient;
            _siteManager = siteManager;
            _rulesManager = rulesManager;
            _eventTypeListManager = eventTypeListManager;
            _appEnvironment = appEnvironment;
            _copyFileNameGenerator = copyFileNameGenerator;

            // The child view models receive this instance, so they share its selected rule and
            // edit state.
            _ruleTimeTablesViewModel = new RuleTimeTablesViewModel(this, windowMgr, serenityClient, rulesManager, appEnvironment);
            _ruleTriggersViewModel = new RuleTriggersViewModel(windowMgr, this, rulesManager);
            _ruleResponseViewModel = new RuleResponseViewModel(this, windowMgr, rulesManager);
            
            LoadAvailableRulesCommand = new AsyncDelegateCommand(ExecuteLoadAvailableRulesCommand, CanExecuteLoadAvailableRulesCommand);
            AddRuleCommand = new AsyncDelegateCommand(ExecuteAddRuleCommand);
            LoadSituationsCommand = new AsyncDelegateCommand(ExecuteLoadSituationsCommand);
            DeleteRuleCommand = new AsyncDelegateCommand<DrareDorRuleModel>(ExecuteDeleteRuleCommand);
            DuplicateRuleCommand = new AsyncDelegateCommand<DrareDorRuleModel>(ExecuteDuplicateRuleCommand);
            EditRuleCommand = new AsyncDelegateCommand<DrareDorRuleModel>(ExecuteEditRuleCommand);
            RulesListPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteRulesListPreviewKeyDownCommand);
            SaveRuleCommand = new AsyncDelegateCommand<DrareDorRuleModel>(ExecuteSaveRuleCommand, CanExecuteSaveRuleCommand);
            CancelRuleCommand = new AsyncDelegateCommand<DrareDorRuleModel>(ExecuteCancelRuleCommand);

            // Both delayers are created before Initialize, because the observer handlers that
            // Initialize registers call them.
            _refreshCollectionViewDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333d));
            _updateSelectedRuleDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(50));
            Initialize();
        }

        internal override void OnActivated()
        {
            base.OnActivated();
            // Both loads are started without being awaited, so they run side by side and
            // activation returns at once.
            LoadAvailableRulesCommand.ExecuteAsync().RunAsync();
            LoadSituationsCommand.ExecuteAsync().RunAsync();
        }

        internal override bool HandleUnsavedChanges()
        {
            // The return value allows the tab change unless the user chose to save, in which case
            // it is false while the save runs in the background.
            var forceTabChange = true;
            if (IsEditMode)
            {
                var discardChanges = false;
                var dirtyRule = SelectedRule;
                var cleanRule = OriginalSelectedRule;
                // The prompt appears only when a snapshot exists and the edited rule differs from
                // it; otherwise the edit is cancelled without asking.
                if (cleanRule != null && dirtyRule?.IsRuleModelDifferent(cleanRule) == true)
                {
                    // PromptToSaveRuleChanges returns true for the save button, so discardChanges
                    // being true leads to the save branch below.
                    discardChanges = PromptToSaveRuleChanges(cleanRule.Name);
                    forceTabChange = !discardChanges;
                }

                if (discardChanges)
                {
                    // The flag is set before the un-awaited save starts, so CanSelectRule and the
                    // other Can* properties turn false at once rather than after the async call
                    // gets going.
                    IsSaveRuleInProgress = true;
                    ExecuteSaveRuleCommand(dirtyRule).RunAsync();
                }
                else
                {
                    IsCancelRuleInProgress = true;
                    ExecuteCancelRuleCommand(dirtyRule).RunAsync();
                }

                // Edit mode is cleared right after the save or cancel is started, without waiting
                // for it to finish.
                IsEditMode = false;
            }
            return forceTabChange;
        }

        private async Task HandleUnsavedChangesAsync()
        {
            // Awaitable form used when the user picks another rule during edit mode; unlike
            // HandleUnsavedChanges it waits for the save or cancel to complete.
            if (IsEditMode)
            {
                var saveChanges = false;
                var dirtyRule = SelectedRule;
                var cleanRule = OriginalSelectedRule;
                if (cleanRule != null && dirtyRule?.IsRuleModelDifferent(cleanRule) == true)
                {
                    saveChanges = PromptToSaveRuleChanges(cleanRule.Name);
                }
                // Edit mode and the parked-selection flag are cleared before the save or cancel,
                // so later SelectedRule assignments update _selectedRule directly instead of being
                // parked again.
                IsEditMode = false;
                IsEditModeSelect = false;

                if (saveChanges)
                {
                    await ExecuteSaveRuleCommand(dirtyRule);
                }
                else
                {
                    await ExecuteCancelRuleCommand(dirtyRule);
                }
            }
        }
        #endregion
        #region AsyncCommands

        /// <summary>
        /// Returns an async command that will load or reload Rules Model.
        /// </summary>
        public IAsyncCommand LoadAvailableRulesCommand { get; private set; }

        public IAsyncCommand LoadSituationsCommand { get; private set; }

        public RelayCommand<KeyEventArgs> RulesListPreviewKeyDownCommand { get; private set; }
        #endregion


        #region Commands

        /// <summary>
        /// Returns an async command that will Add a new rule
        /// </summary>
        public IAsyncCommand AddRuleCommand { get; private set; }

        /// <summary>
        /// Returns an async command that will delete a rule
        /// </summary>
        public IAsyncCommand DeleteRuleCommand { get; private set; }

        /// <summary>
        /// Returns an async command that will duplicate a rule
        /// </summary>
        public IAsyncCommand DuplicateRuleCommand { get; private set; }

        /// <summary>
        /// Returns an async command that will edit a rule
        /// </summary>
        public IAsyncCommand EditRuleCommand { get; private set; }

        /// <summary>
        /// Returns an async command that will save a rule
        /// </summary>
        public IAsyncCommand SaveRuleCommand { get; private set; }

        /// <summary>
        /// Returns an async command that will cancel editing a rule
        /// </summary>
        public IAsyncCommand CancelRuleCommand { get; private set; }


        public RulesViewModel CreateAndEditRulesViewDataContext => this;

        #endregion
        #region Properties

        public RuleTriggersViewModel RuleTriggersViewDataContext => _ruleTriggersViewModel;
        public RuleTimeTablesViewModel RuleTimeTablesViewDataContext => _ruleTimeTablesViewModel;
        public RuleResponseViewModel RuleResponseViewDataContext => _ruleResponseViewModel;
        /// <summary>
        /// Read from the rules manager, which LoadAvailableRules sets after each load.
        /// </summary>
        public bool IsVxVersionTooOld => _rulesManager.IsVxVersionTooOld;

        public override bool ShowTab
        {
            get
            {
                return _siteManager.HasRulesTabViewPermission;
            }
        }

        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                // Turning edit mode on or off changes CanUpdateRule, CanAddRule, CanDuplicateRule
                // and CanDeleteRule, so their notifications are raised again.
                if (Set(ref _isEditMode, value))
                {
                    SelectedRuleNotifyPropertyChanged();
                }
            }
        }
        public bool IsEditModeSelect
        {
            get
            {
                return _isEditModeSelect;
            }
            set
            {
                Set(ref _isEditModeSelect, value);
            }
        }

        public DrareDorRuleModel OriginalSelectedRule
        {
            get { return _originalSelectedRule; }
            set { Set(ref _originalSelectedRule, value); }
        }
        public DrareDorRuleModel SelectedRule
        {
            get { return _selectedRule; }
            set
            {
                // In edit mode the visible selection stays on the rule being edited; the request
                // is stored, and setting IsEditModeSelect starts the unsaved-changes flow.
                if (IsEditMode)
                {
                    IsEditModeSelect = true;
                    _editModeSelectedRule = value;
                }
                else
                {
                    IsEditModeSelect = false;
                    // Set returns false when the same rule is assigned again; this stops the
                    // selection round trip through the rules manager from looping.
                    if (Set(ref _selectedRule, value))
                    {
                        SelectedRuleNotifyPropertyChanged();
                    }
                }
            }
        }

        public bool IsLoadingRulesInProgress
        {
            get { return _isLoadingRulesInProgress; }
            set
            {
                if (Set(ref _isLoadingRulesInProgress, value))
                {
                    // IsLoadingMasterList is computed from this flag, so it is re-announced
                    // whenever the flag changes.
                    this.NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedRuleNotifyPropertyChanged();
                }
            }
        }

        public bool IsLoadingSituationsInProgress
        {
            get { return _isLoadingSituationsInProgress; }
            set
            {
                Set(ref _isLoadingSituationsInProgress, value);
            }
        }

        public bool CanSelectRule
        {
            // Selection and every other Can* property are blocked while a save, a cancel or an
            // add, delete, duplicate or edit is in flight.
            get { return !IsSaveRuleInProgress && !IsCancelRuleInProgress && !IsUpdateRuleInProgress; }
        }

        public bool CanUpdateRule
        {
            get { return !IsEditMode && SelectedRule != null && CanSelectRule; }
        }
        public bool CanDuplicateRule
        {
            // It also depends on CanAddRule, so duplicating is blocked in edit mode and when the
            // site version is below 3.9.
            get { return SelectedRule != null && CanAddRule; }
        }

        public bool CanAddRule
        {
            get { return !IsEditMode && CanSelectRule && !IsVxVersionTooOld; }
        }

        public bool CanDeleteRule
        {
            get { return !IsEditMode && SelectedRule != null && CanSelectRule; }
        }

        public bool IsUpdateRuleInProgress
        {
            get { return _isUpdateRuleInProgress; }
            set
            {
                if (Set(ref _isUpdateRuleInProgress, value))
                {
                    this.NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedRuleNotifyPropertyChanged();
                }
            }
        }

        public bool IsLoadingMasterList
        {
            get
            {
                // LoadAvailableRules waits on this combined flag, so a reload does not overlap a
                // save, cancel or update that is in flight.
                return IsLoadingRulesInProgress || IsSaveRuleInProgress || IsCancelRuleInProgress || IsUpdateRuleInProgress;
            }
        }
        public ICollectionView RulesCollection
        {
            get
            {
                if (_rulesView == null)
                {
                    // Created on first access over the rules manager's MasterList, using
                    // CaseInsensitiveListViewComparer with SortBy set to Name as its custom sort
                    // and RulesFilter as its filter; later reads return the same view, so the
                    // filter observer and the key handler work on this one instance.
                    _rulesView = new ListCollectionView(_rulesManager.MasterList)
                    {
                        CustomSort = new CaseInsensitiveListViewComparer()
                        {
                            SortBy = "Name"
                        },
                        Filter = new Predicate<object>(RulesFilter),
                    };
                }

                return _rulesView;

            }
        }

        private void HandleSelectedRuleInMasterListChanged(DrareDorRuleModel ruleModel)
        {
            // Stores a clone as the clean snapshot for dirty checks, then makes the same rule
            // current in the view by Id; a null rule clears the snapshot and keeps or resets the
            // current item.
            OriginalSelectedRule = ruleModel?.Clone() as DrareDorRuleModel;
            SetSelectedRule(ruleModel?.Id);
        }

        private bool RulesFilter(object item)
        {
            // Items that are not rule models are always hidden, and an empty filter shows every
            // rule.
            if (!(item is DrareDorRuleModel rule)) return false;

            if (string.IsNullOrEmpty(FilterRuleModel.FilterText)) return true;

            // Matches anywhere in the name, ignoring case under the current culture; for example,
            // filter text "door" keeps a rule named "Front Door".
            return rule.Name.IndexOf(FilterRuleModel.FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        public bool IsSaveRuleInProgress
        {
            get { return _isSaveRuleInProgress; }
            set
            {
                if (Set(ref _isSaveRuleInProgress, value))
                {
                    this.NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedRuleNotifyPropertyChanged();
                }
            }
        }

        public bool IsCancelRuleInProgress
        {
            get { return _isCancelRuleInProgress; }
            set
            {
                if (Set(ref _isCancelRuleInProgress, value))
                {
                    this.NotifyPropertyChanged(nameof(IsLoadingMasterList));
                    SelectedRuleNotifyPropertyChanged();
                }
            }
        }

        public bool IsRuleActive
        {
            get { return _isRuleActive; }
            set
            {
                Set(ref _isRuleActive, value);
            }
        }
        

        public string RuleName
        {
            get { return _ruleName; }
            set
            {
                Set(ref _ruleName, value);
            }
        }
        public bool IsRuleDirty
        {
            get { return _isRuleDirty; }
            set { Set(ref _isRuleDirty, value); }
        }

        #endregion


        #region Rule Loading
        #region Utility functions
        public void ClearRules()
        {
            // The manager's selection is cleared before the list is emptied.
            _rulesManager.SelectedRule = null;
            _rulesManager.Clear();
        }

        public async Task LoadAvailableRules()
        {
            // If the wait helper returns false, nothing is loaded and the current list is kept.
            if (!await TaskUtils.WaitOnCondition(5000, 50, () => IsLoadingMasterList)) return;

            try
            {
                IsLoadingRulesInProgress = true;
                var rules = await _serenityClient.GetRulesAsync(true);

                ClearRules();
                _rulesManager.Add(rules);
                // System.Version compares each part as a number, so a site version "3.10" is newer
                // than 3.9, while "3.8" is too old. A null or badly formatted Version string
                // throws here after the rules were already added; the catch then shows the load
                // error.
                _rulesManager.IsVxVersionTooOld = new System.Version(_siteManager.SelectedSite.Version) < LOWEST_SUPPORTED_VX_VERSION;
                this.NotifyPropertyChanged(nameof(IsVxVersionTooOld));
                SelectedRuleNotifyPropertyChanged();
                // Without an Id, SetSelectedRule keeps the view's current item if there is one,
                // otherwise it selects the first rule in sorted, filtered order.
                SetSelectedRule();
            }
            catch (Exception ex)
            {
                // Any failure from fetching, clearing or adding rules is logged and shown in an
                // error dialog, and the finally block still clears the loading flag.
                Log.Error("Failed to load Rules ", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxRulesLoadFailedErrorMessage);
            }
            finally
            {
                IsLoadingRulesInProgress = false;
            }
        }


        public async Task LoadSituations()
        {
            // Gated on its own flag rather than IsLoadingMasterList, so loading situations does
            // not wait for rule operations.
            if (!await TaskUtils.WaitOnCondition(5000, 50, () => IsLoadingSituationsInProgress)) return;

            try
            {
                IsLoadingSituationsInProgress = true;

                // The list is cleared first, and each page is added as the client delivers it
                // through the callback.
                _eventTypeListManager.Clear();
                // Failures are only logged, with no dialog; the situations added before the error
                // stay in the list.
                await _serenityClient.GetSituationsAsync(page =>
                {
                    foreach (var situation in page)
                    {
                        _eventTypeListManager.Add(situation);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error("Failed to load situations ", ex);
            }
            finally
            {
                IsLoadingSituationsInProgress = false;
            }
        }
        #endregion  // Utility functions
        #endregion  // Rule Loading

        #region Data manipulation

        /// <summary>
        /// Update the Rules in RuleManager.MasterList with a new model
        /// </summary>
        /// <param name="rule"></param>
        private void UpdateMasterRulesList(DrareDorRuleModel rule)
        {
            if (rule == null) return;

            try
            {
                // The manager's selection is set to null and then to the rule, so its SelectedRule
                // change fires even when the same instance was already selected; this makes the
                // observer take a fresh OriginalSelectedRule snapshot.
                _rulesManager.AddOrReplace(rule);
                _rulesManager.SelectedRule = null;
                _rulesManager.SelectedRule = rule;
                // Makes the rule the view's current item and SelectedRule. Exceptions are logged
                // and not rethrown, so EnterEditMode still goes on to set IsEditMode.
                SetSelectedRule(rule.Id);
            }
            catch (Exception ex)
            {
                Log.Error("Update rules list error", ex);
            }
        }
        /// <summary>
        /// Prompt user to confirm that they want to save rule changes 
        /// </summary>
        /// <returns>false if the changes are cancelled</returns>
        private bool PromptToSaveRuleChanges(string ruleName)
        {
            // The save button is the dialog's default and the do-not-save button is its cancel
            // button; the rule name is placed between <b> tags in the first description line.
            var confirmation = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                PhoenixStrings.SaveRuleConfirmationHeader,
                string.Format(PhoenixStrings.SaveRuleConfirmationDescriptionLine1, "<b>" + ruleName + "</b>") +
                Environment.NewLine +
                PhoenixStrings.SaveRuleConfirmationDescriptionLine2,
                new DialogButtonCancel(PhoenixStrings.DoNotSaveRuleChangesButtonText),
                new DialogButtonDefault(PhoenixStrings.SaveRuleChangesButtonText))
            { DialogWidth = 450 });

            // A null result, such as a dialog closed without a choice, counts the same as choosing
            // not to save.
            if (confirmation == null || confirmation == false) 
                return false;

            return true;
        }

        private void EnterEditMode(DrareDorRuleModel rule)
        {
            if (rule == null) return;
            // The flag covers the whole selection update, so the SelectedRule observer acts at
            // once. RuleName and IsRuleActive are copied from the rule while IsEditMode is still
            // false, so those copies do not mark the rule dirty.
            _enteringEditMode = true;
            UpdateMasterRulesList(rule);
            // Edit mode is set last, after the snapshot and selection already point at this rule.
            IsEditMode = true;
            _enteringEditMode = false;
        }

        #endregion


        #region Command execution and CanExecute functions

        private async Task ExecuteAddRuleCommand()
        {
            try
            {
                IsUpdateRuleInProgress = true;

                var newRule = new DrareDorRuleModel();
                // Names are compared with ordinal, case-sensitive equality, so "New rule" and "new
                // rule" count as different names.
                var existingRuleNames = new HashSet<string>(_rulesManager.MasterList.Select(r => r.Name));
                var baseName = newRule.Name = PhoenixStrings.NewRuleName;

                newRule.IsNew = true;
                // Tries the base name, then "Base (1)", "Base (2)" and so on, up to 99 suffixes.
                // For example, with "Base" and "Base (1)" taken, the name becomes "Base (2)".
                // After 99 tries the last name assigned is kept.
                for (var counter = 1; counter < 100; counter++)
                {
                    if (!existingRuleNames.Any(name => string.Equals(name, newRule.Name))) break;
                    newRule.Name = string.Format("{0} ({1})", baseName, counter);
                }

                // The original name and enabled state are recorded before the add so the model
                // starts with its current values as its baseline.
                newRule.OriginalName = newRule.Name;
                newRule.OriginalEnabled = newRule.Enabled;
                // The rule is created on the server at once and only then opened for editing; if
                // the add status is anything but ADDED, the rule is not shown and no error is
                // reported. Exceptions propagate after the finally resets the flag.
                var status = await _serenityClient.AddRule(newRule);

                // The rule keeps IsNew, so cancelling this edit deletes it from the server without
                // asking.
                if (status == AddRuleResponseType.ADDED)
                {
                    EnterEditMode(newRule);
                }
            }
            finally
            {
                IsUpdateRuleInProgress = false;
            }
        }


        private async Task ExecuteDeleteRuleCommand(DrareDorRuleModel rule)
        {
            if (rule == null) return;

            // Rules still flagged IsNew are deleted without confirmation; this path is used when
            // an edit of a newly added rule is cancelled.
            if (!rule.IsNew)
            {
                var confirmation = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    string.Format(PhoenixStrings.DeleteRuleConfirmationHeader, rule.Name),
                    PhoenixStrings.DeleteRuleConfirmationDescriptionLine1 +
                    Environment.NewLine +
                    Environment.NewLine +
                    PhoenixStrings.DeleteRuleConfirmationDescriptionLine2,
                    new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                    new DialogButtonModel(PhoenixStrings.DeleteButtonText))
                { DialogWidth = 450 });

                if (confirmation == null || confirmation == false) return;
            }
            try
            {
                IsUpdateRuleInProgress = true;

                // The local list changes only when the server reports DELETED; any other status or
                // an exception shows the same failure dialog.
                var status = await _serenityClient.DeleteRule(rule.Name, rule.Id);
                if (status == DeleteRuleResponseType.DELETED)
                {
                    _rulesManager.Remove(rule.Id);
                }
                else
                {
                    Log.Error("Failed to delete Rule ");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxRuleDeleteFailedErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete Rule ", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.VxRuleDeleteFailedErrorMessage);
            }
            finally
            {
                IsUpdateRuleInProgress = false;
            }
        }

        private async Task ExecuteDuplicateRuleCommand(DrareDorRuleModel rule)
        {
            try
            {
                IsUpdateRuleInProgress = true;
                // The null check sits inside the try, so the finally still resets the in-progress
                // flag.
                if (rule == null) return;

                // Generate-event responses without a loaded situation are resolved one at a time
                // by situation type, so the duplicate carries the situation models. A type that
                // cannot be resolved is logged and its response is left without a model.
                foreach (var response in rule.Responses.OfType<RuleResponseGenerateEventModel>().Where(r => r.SituationModel == null))
                {
                    var situation = await _serenityClient.GetSituationByTypeAsync(response.SituationType);
                    if (situation == null)
                    {
                        Log.Error($"Could not get situation for response with situation type {response.SituationType}");
                    }
                    else
                    {
                        response.SituationModel = new DrareDorSituationModel(situation);
                    }
                }

                var duplicate = rule.Duplicate();
                var existingRuleNames = new List<string>(_rulesManager.MasterList.Select(r => r.Name).ToList());
                // The generator receives the source name, 64 and the names currently in the master
                // list.
                duplicate.Name = _copyFileNameGenerator.GetNextName(duplicate.Name,
                    64, existingRuleNames);
                duplicate.OriginalName = duplicate.Name;
                duplicate.OriginalEnabled = duplicate.Enabled;

                // As with a new rule, the copy is stored on the server before editing and is shown
                // only when the status is ADDED.
                var status = await _serenityClient.AddRule(duplicate);

                if (status == AddRuleResponseType.ADDED)
                {
                    EnterEditMode(duplicate);
                }
            }
            finally
            {
                IsUpdateRuleInProgress = false;
            }
        }
        
         private async Task ExecuteEditRuleCommand(DrareDorRuleModel rule)
         {
            try
            {
                IsUpdateRuleInProgress = true;
                // The full rule is fetched from the server before editing rather than using the
                // list item; a null result leaves edit mode off.
                if (rule == null) return;

                // Passing the fetched instance to EnterEditMode replaces the list entry with it
                // through AddOrReplace.
                var ruleModel = await _serenityClient.GetRuleAsync(rule.Id, true);
                if (ruleModel != null)
                {
                    EnterEditMode(ruleModel);
                }
            }
            finally
            {
                IsUpdateRuleInProgress = false;
            }
        }

        private void ExecuteRulesListPreviewKeyDownCommand(KeyEventArgs eventArg)
        {
            try
            {
                // Delete runs the delete command on the view's current item, which asks for
                // confirmation unless the rule is new; Handled stops the list's own key handling.
                if (eventArg.Key == Key.Delete)
                {
                    // handle delete rule
                    DeleteRuleCommand.Execute(RulesCollection.CurrentItem);
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.Home)
                {
                    // Home and End move the view's current item, which the view's current-item
                    // tracking turns into the new selection.
                    RulesCollection.MoveCurrentToFirst();
                    eventArg.Handled = true;
                }
                else if (eventArg.Key == Key.End)
                {
                    RulesCollection.MoveCurrentToLast();
                    eventArg.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in executing preview key operations", ex);
            }
        }
        
        private void SetSelectedRule(string ruleId = null)
        {
            // A blank Id leaves the current item alone. An Id whose rule is missing or hidden by
            // the filter leaves no current item, which the next step replaces with the first
            // visible rule.
            if (!string.IsNullOrWhiteSpace(ruleId))
            {
                RulesCollection.MoveCurrentTo(_rulesManager.FindRule(ruleId));
            }

            // When nothing is current, such as right after a load, the first rule in sorted,
            // filtered order is chosen.
            if (RulesCollection.CurrentItem == null)
            {
                RulesCollection.MoveCurrentToFirst();
            }

            // With an empty view nothing is assigned, so SelectedRule keeps its previous value.
            if (RulesCollection.CurrentItem != null)
            {
                SelectedRule = RulesCollection.CurrentItem as DrareDorRuleModel;
            }
        }

        private void SelectedRuleNotifyPropertyChanged()
        {
            // Raised whenever edit mode, the selection or an in-progress flag changes, because
            // every Can* property reads those values.
            this.NotifyPropertyChanged(nameof(CanSelectRule));
            this.NotifyPropertyChanged(nameof(CanUpdateRule));
            this.NotifyPropertyChanged(nameof(CanDuplicateRule));
            this.NotifyPropertyChanged(nameof(CanAddRule));
            this.NotifyPropertyChanged(nameof(CanDeleteRule));
        }

        private bool CanExecuteLoadAvailableRulesCommand()
        {
            // False when no site is selected or the site lacks the manage-rules permission.
            return _siteManager.SelectedSite?.HasManageRulesPermission ?? false;
        }

        private async Task ExecuteLoadAvailableRulesCommand()
        {
            await LoadAvailableRules();
        }

        public void UpdateIsRuleDirty(DrareDorRuleModel ruleModel)
        {
            if (ruleModel == null || !IsEditMode) return;

            // Compared against the OriginalSelectedRule snapshot taken when the rule was selected
            // through the rules manager.
            IsRuleDirty = ruleModel.IsRuleModelDifferent(OriginalSelectedRule);
        }

        private async Task ReloadRule(string ruleId)
        {
            try
            {
                if (string.IsNullOrEmpty(ruleId)) return;

                var rule = await _serenityClient.GetRuleAsync(ruleId, true);
                if (rule != null)
                {
                    // The server copy replaces the list entry, and the null-then-rule assignment
                    // forces the selection observer to refresh the snapshot and the view's current
                    // item.
                    _rulesManager.AddOrReplace(rule);
                    _rulesManager.SelectedRule = null;
                    _rulesManager.SelectedRule = rule;
                }

                // Dirty is cleared even when the server returns no rule, but not when the fetch
                // throws, because the exception skips this line.
                IsRuleDirty = false;
            }
            catch (Exception ex)
            {
                Log.Error("ReloadRule error", ex);
            }
        }
        
        private async Task ExecuteSaveRuleCommand(DrareDorRuleModel rule)
        {
            try
            {
                // The save flag blocks selection and reloads until the finally block clears it.
                IsSaveRuleInProgress = true;

                if (rule == null)
                {
                    IsEditMode = false;
                    return;
                }

                // The rule's own name is sent along with the rule; if this throws, the rest is
                // skipped, the finally block still leaves edit mode, and the exception reaches the
                // caller.
                await _serenityClient.EditRule(rule, rule.Name);

                IsEditMode = false;
                // Clearing IsNew before the reload means a later cancel of this rule will not
                // delete it.
                rule.IsNew = false;
                await ReloadRule(rule.Id);
            }
            finally
            {
                IsSaveRuleInProgress = false;
                IsEditMode = false;
            }
        }

        private async Task ExecuteCancelRuleCommand(DrareDorRuleModel rule)
        {
            try
            {
                IsCancelRuleInProgress = true;
                // Edit mode is always left, whether or not there is a rule to reload.
                if (rule == null)
                {
                    IsEditMode = false;
                    return;
                }

                IsEditMode = false;
                await ReloadRule(rule.Id);
            }
            finally
            {
                // A rule added or duplicated but never saved is deleted from the server when its
                // edit is cancelled; IsNew skips the confirmation dialog.
                if (rule?.IsNew == true)
                {
                    await ExecuteDeleteRuleCommand(rule);
                }
                IsCancelRuleInProgress = false;
            }
        }

        private bool CanExecuteSaveRuleCommand(DrareDorRuleModel rule)
        {
            // Only a non-null rule can be saved; the command does not check dirtiness.
            return rule != null;
        }
        private async Task ExecuteLoadSituationsCommand()
        {
            await LoadSituations();
        }

        private void HandleSelectedRuleChanged(DrareDorRuleModel selectedRule)
        {
            // Pushing the selection into the rules manager fires its observer, which snapshots the
            // rule and sets SelectedRule to the same instance again, so the round trip stops
            // there.
            _rulesManager.SelectedRule = selectedRule;
            if (selectedRule != null)
            {
                // Copies the rule's values into the editable fields; their observers write them
                // back into the rule only while IsEditMode is true.
                IsRuleActive = selectedRule.Enabled;
                RuleName = selectedRule.Name;
            }
        }
        #endregion

        #region PropertyObservers

        private void InitializePropertyObservers()
        {
            _filterRulesPropertyObserver = new PropertyObserver<FilterBaseModel>(FilterRuleModel)
                .RegisterHandler(rule => rule.FilterText, rule =>
                {
                    // Filter changes are deferred through the 333 ms delayer. The selection is
                    // cleared before the refresh and restored by Id afterwards; if the rule no
                    // longer matches the filter, the first visible rule is selected.
                    _refreshCollectionViewDelayer.Execute(() =>
                    {
                        var selectedRuleId = this.SelectedRule?.Id;
                        this.SelectedRule = null;
                        this.RulesCollection.Refresh();
                        SetSelectedRule(selectedRuleId);
                    });
                });


            _rulesViewModelObserver = new PropertyObserver<RulesViewModel>(this);
            _rulesViewModelObserver.RegisterHandler(vm => vm.SelectedRule, vm =>
                {
                    if (_rulesManager == null) return;

                    // While entering or in edit mode the selection is applied at once; otherwise
                    // it is deferred through the 50 ms delayer, and the handler reads
                    // vm.SelectedRule when it runs, so it uses the latest value.
                    if (_enteringEditMode || IsEditMode)
                    {
                        HandleSelectedRuleChanged(vm.SelectedRule);
                    }
                    else
                    {
                        _updateSelectedRuleDelayer.Execute(() =>
                        {
                            HandleSelectedRuleChanged(vm.SelectedRule);
                        });
                    }
                })
            .RegisterHandler(vm => vm.RuleName,
                vm =>
                {
                    // Edits to the name field reach the rule only in edit mode and only when the
                    // value really differs, after which dirtiness is recomputed.
                    if (IsEditMode)
                    {
                        var rule = vm.SelectedRule;
                        if (rule != null && !string.Equals(vm.RuleName, rule.Name))
                        {
                            rule.Name = vm.RuleName;
                            UpdateIsRuleDirty(rule);
                        }
                    }
                })
            .RegisterHandler(vm => vm.IsRuleActive,
                vm =>
                {
                    if (IsEditMode)
                    {
                        var rule = vm.SelectedRule;
                        if (rule != null && vm.IsRuleActive != rule.Enabled)
                        {
                            rule.Enabled = vm.IsRuleActive;
                            UpdateIsRuleDirty(rule);
                        }
                    }
                })
            .RegisterHandler(vm => vm.IsEditModeSelect, async (vm) =>
            {
                // Only the change to true is acted on. The handler is async void, so the property
                // change returns before the save or cancel finishes.
                if (vm.IsEditModeSelect)
                {
                    await HandleUnsavedChangesAsync();

                    // Applying the parked rule through the manager starts the usual snapshot and
                    // view-selection path now that edit mode is off.
                    _rulesManager.SelectedRule = _editModeSelectedRule;
                }
            });

            // Every change to the manager's SelectedRule, including the null assignments used to
            // force notifications, runs the snapshot and view-selection update.
            _rulesListManagerPropertyObserver = new PropertyObserver<IRulesListManager>(_rulesManager)
                .RegisterHandler(rulesList => rulesList.SelectedRule, rulesList =>
                {
                    HandleSelectedRuleInMasterListChanged(rulesList.SelectedRule);
                });
        }


        /// <summary>
        /// CleanupPropertyObservers
        /// </summary>
        public void CleanupPropertyObservers()
        {
            // Each observer is released only if it exists, so calling this twice does no harm; the
            // same handler expressions used in registration are passed to unregister.
            if (_filterRulesPropertyObserver != null)
            {
                _filterRulesPropertyObserver.UnregisterHandler(rule => rule.FilterText);
                _filterRulesPropertyObserver = null;
            }

            if (_rulesViewModelObserver != null)
            {
                _rulesViewModelObserver.UnregisterHandler(vm => vm.SelectedRule)
                        .UnregisterHandler(vm => vm.RuleName)
                        .UnregisterHandler(vm => vm.IsRuleActive)
                        .UnregisterHandler(vm => vm.IsEditModeSelect);
                _rulesViewModelObserver = null;
            }

            if (_rulesListManagerPropertyObserver != null)
            {
                _rulesListManagerPropertyObserver.UnregisterHandler(rulesList => rulesList.SelectedRule);
                _rulesListManagerPropertyObserver = null;
            }
        }

        /// <summary>
        /// Initialize.  Called by constructor.
        /// </summary>
        public void Initialize()
        {
            // Guarded so the observers are registered once; after Cleanup resets the flag, calling
            // Initialize again registers them anew.
            if (!_initialized)
            {
                InitializePropertyObservers();

                _initialized = true;
            }
        }
        #endregion PropertyObservers


        /// <summary>
        /// Shared by Initialize and Cleanup so each runs only once per registration.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Cleanup
        /// </summary>
        public override void Cleanup()
        {
            // Base cleanup and observer removal run only when initialized, so a second Cleanup
            // call does nothing.
            if (_initialized)
            {
                base.Cleanup();

                CleanupPropertyObservers();
                _initialized = false;
            }
        }
    }
}
