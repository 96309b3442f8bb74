/*
 * Keeps an editable working list of the selected rule's triggers and writes edits back to that
 * rule. A property observer on the rules list manager rebuilds the list whenever SelectedRule
 * changes. Each command changes the list, or a trigger in it, and then calls HandleRuleModified.
 * Only while the rules view model is in edit mode, that method copies the list into the rule,
 * refreshes the inactive state of its custom-script responses and marks the rule dirty. Every
 * command is disabled while IsVxVersionTooOld is true. Initialize and Cleanup are guarded by a
 * flag, so the observer is registered at most once between cleanups.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    /// <summary>
    /// ViewModel for the rule triggers user control.
    /// </summary>
    public class RuleTriggersViewModel : CommonViewModelBase
    {
        private RuleTriggerModel _selectedTrigger;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IRulesListManager _rulesListManager;
        private readonly RulesViewModel _rulesViewModel;
        /// <summary>
        /// Working list bound to the view; it holds new RuleTriggerModel instances built from the
        /// rule's triggers, so changes reach the rule only through HandleRuleModified.
        /// </summary>
        private readonly ObservableCollection<RuleTriggerModel> _ruleTriggerList = new ObservableCollection<RuleTriggerModel>();
        /// <summary>
        /// Kept so CleanupPropertyObservers can unregister the SelectedRule handler; it is null
        /// while no handler is registered.
        /// </summary>
        private PropertyObserver<IRulesListManager> _selectedRulePropertyObserver;
        /// <summary>
        /// Both the constructor and the view's Loaded handler call Initialize, so this flag keeps
        /// the observer from being registered twice until Cleanup resets it.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleTriggersViewModel"/> class. 
        /// </summary>
        public RuleTriggersViewModel(IGlobalWindowManager windowMgr, RulesViewModel rulesViewModel, IRulesListManager rulesListManager)
        {
            _globalWindowManager = windowMgr;
            _rulesViewModel = rulesViewModel;
            _rulesListManager = rulesListManager;

            EditSituationTypeCommand = new RelayCommand<RuleTriggerModel>(ExecuteEditSituationTypeCommand, CanExecuteEditSituationTypeCommand);
            EditResourceRefCommand = new RelayCommand<RuleTriggerModel>(ExecuteEditResourceRefCommand, CanExecuteEditResourceRefCommand);
            DeleteCommand = new RelayCommand<RuleTriggerModel>(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            FooterDeleteCommand = new RelayCommand<RuleTriggerModel>(ExecuteFooterDeleteCommand, CanExecuteFooterDeleteCommand);
            DuplicateCommand = new RelayCommand<RuleTriggerModel>(ExecuteDuplicateCommand, CanExecuteDuplicateCommand);
            CreateNewCommand = new RelayCommand<RuleTriggerModel>(ExecuteCreateNewCommand, CanExecuteCreateNewCommand);
            MenuCommand = new RelayCommand<RuleTriggerModel>(ExecuteMenuCommand, CanExecuteMenuCommand);

            // Registers the SelectedRule observer at once; the view's first Initialize call then
            // does nothing.
            Initialize();
        }

        #region Commands
        public RelayCommand<RuleTriggerModel> EditSituationTypeCommand { get; private set; }
        public RelayCommand<RuleTriggerModel> EditResourceRefCommand { get; private set; }
        public RelayCommand<RuleTriggerModel> DeleteCommand { get; private set; }
        public RelayCommand<RuleTriggerModel> FooterDeleteCommand { get; private set; }
        public RelayCommand<RuleTriggerModel> DuplicateCommand { get; private set; }
        public RelayCommand<RuleTriggerModel> CreateNewCommand { get; private set; }
        public RelayCommand<RuleTriggerModel> MenuCommand { get; private set; }

        #endregion

        #region Public Properties

        public ObservableCollection<RuleTriggerModel> RuleTriggerList => _ruleTriggerList;

      
        public RuleTriggerModel SelectedTrigger
        {
            get => _selectedTrigger;
            set => Set(ref _selectedTrigger, value);
        }

        private bool _isEditModeActivated = true;
        #endregion
        
        public bool IsEditModeActivated
        {
            get => _isEditModeActivated;
            set => Set(ref _isEditModeActivated, value);
        }

        private bool CanExecuteMenuCommand(RuleTriggerModel arg)
        {
            return !_rulesListManager.IsVxVersionTooOld;
        }

        private void ExecuteMenuCommand(RuleTriggerModel obj)
        {
            
        }

        private bool CanExecuteDeleteCommand(RuleTriggerModel ruleTriggerModel)
        {
            return !_rulesListManager.IsVxVersionTooOld;
        }

        /// <summary>
        /// The argument is not checked: removing a null or absent item leaves the list unchanged,
        /// but the rule is still rewritten from the list.
        /// </summary>
        private void ExecuteDeleteCommand(RuleTriggerModel ruleTriggerModel)
        {
            RuleTriggerList.Remove(ruleTriggerModel);
            HandleRuleModified(_rulesListManager.SelectedRule);
        }

        private bool CanExecuteFooterDeleteCommand(RuleTriggerModel ruleTriggerModel)
        {
            // The footer variant also requires a trigger argument, so it stays disabled while none
            // is passed.
            return ruleTriggerModel != null && !_rulesListManager.IsVxVersionTooOld;
        }

        private void ExecuteFooterDeleteCommand(RuleTriggerModel ruleTriggerModel)
        {
            ExecuteDeleteCommand(ruleTriggerModel);
        }

        private bool CanExecuteDuplicateCommand(RuleTriggerModel ruleTriggerModel)
        {
            return ruleTriggerModel != null && !_rulesListManager.IsVxVersionTooOld;
        }

        private void ExecuteDuplicateCommand(RuleTriggerModel ruleTriggerModel)
        {
            // The new trigger, built from the given one, is appended at the end of the list and
            // the given trigger stays in place.
            var newTrigger = new RuleTriggerModel(ruleTriggerModel);
            _ruleTriggerList.Add(newTrigger);
            HandleRuleModified(_rulesListManager.SelectedRule);
        }

        private bool CanExecuteCreateNewCommand(RuleTriggerModel ruleTriggerModel)
        {
            return !_rulesListManager.IsVxVersionTooOld;
        }

        private void ExecuteCreateNewCommand(RuleTriggerModel ruleTriggerModel)
        {
            RuleTriggerModel newTrigger = new RuleTriggerModel();
            var triggerWasCreated = _globalWindowManager.ShowTriggerSelectionWindow(_rulesListManager.SelectedRule.Name, newTrigger);
            // The trigger is added only when the situation dialog returns true. A chosen situation
            // with no SourceDeviceId leaves the source unset, so the event-source dialog opens
            // next, with true as its third argument. Its result is not checked.
            if (triggerWasCreated)
            {
                _ruleTriggerList.Add(newTrigger);
                
                // Activate service / device dialog if user doesn't select specific situation.  
                if (string.IsNullOrEmpty(newTrigger.SourceDeviceId))
                {
                    _globalWindowManager.ShowEventSourceSelectionWindows(_rulesListManager.SelectedRule.Name, newTrigger, true);
                }
                // This runs even when the event-source dialog is cancelled, so the new trigger
                // reaches the rule either way.
                HandleRuleModified(_rulesListManager.SelectedRule); 
            }
        }

        private bool CanExecuteEditResourceRefCommand(RuleTriggerModel ruleTriggerModel)
        {
            return !_rulesListManager.IsVxVersionTooOld;
        }

        private void ExecuteEditResourceRefCommand(RuleTriggerModel ruleTriggerModel)
        {
            // The dialog edits the given trigger in place; only a true result writes the list back
            // to the rule.
            var resourceRefWindowResult = _globalWindowManager.ShowEventSourceSelectionWindows(_rulesListManager.SelectedRule.Name, ruleTriggerModel);
            if (resourceRefWindowResult)
            {
                HandleRuleModified(_rulesListManager.SelectedRule); 
            }
        }

        private bool CanExecuteEditSituationTypeCommand(RuleTriggerModel ruleTriggerModel)
        {
            return !_rulesListManager.IsVxVersionTooOld;
        }

        private void ExecuteEditSituationTypeCommand(RuleTriggerModel ruleTriggerModel)
        {
            var showTriggerSelectionWindow = _globalWindowManager.ShowTriggerSelectionWindow(_rulesListManager.SelectedRule.Name, ruleTriggerModel);
            if (showTriggerSelectionWindow)
            {
                HandleRuleModified(_rulesListManager.SelectedRule);
            }
        }
        
        private void SelectedRuleChanged()
        {
            // Clearing first means a null selection or a rule without triggers leaves an empty
            // list.
            RuleTriggerList.Clear();
            var ruleModel = _rulesListManager.SelectedRule;
            if (ruleModel?.HasTriggers == true)
            {
                RuleTriggerList.AddRange(ruleModel.Triggers.Select(t => new RuleTriggerModel(t)));
            }

            // Notifies bindings of the RuleTriggerList property itself, in addition to the
            // collection's own change events.
            NotifyPropertyChanged(nameof(RuleTriggerList));
        }

        public void HandleRuleModified(DrareDorRuleModel ruleModel)
        {
            if (ruleModel == null)
            {
                return;
            }

            // Outside edit mode nothing is written and the rule is not marked dirty, even though
            // the working list may already have changed.
            if (_rulesViewModel.IsEditMode)
            {
                // The rule's triggers are replaced as a whole from the working list, so its order
                // and any deletions carry over to the rule.
                ruleModel.Triggers.Clear();
                foreach (var trigger in RuleTriggerList)
                {
                    ruleModel.Triggers.Add(new RuleTriggerModel(trigger));
                }

                // Runs before UpdateIsRuleDirty, so any script it regenerates is already in place
                // when the rule's dirty state is computed.
                UpdateResponses(ruleModel);
                _rulesViewModel.UpdateIsRuleDirty(ruleModel);
            }
        }

        public void UpdateResponses(DrareDorRuleModel ruleModel)
        {
            if (ruleModel == null)
            {
                return;
            }

            bool responseInactiveStatusChanged = false;
            // Custom-script responses become inactive exactly when no next-opposite event is
            // enabled. For example, a false result here calls UpdateInactiveStatus(true) on every
            // such response.
            bool nextOppositeEventEnabled = ruleModel.IsNextOppositeEventEnabled();
            ruleModel.Responses.OfType<RuleResponseCustomScriptModel>().ForEach(r =>
            {
                var beforeStatus = r.IsRuleResponseInactive;
                r.UpdateInactiveStatus(!nextOppositeEventEnabled);
                // Only an actual change to at least one response leads to a GenerateScript call,
                // and it is made once after the loop rather than once per response.
                if (beforeStatus != r.IsRuleResponseInactive)
                {
                    responseInactiveStatusChanged = true;
                }
            });

            if (responseInactiveStatusChanged)
            {
                ruleModel.GenerateScript();
            }
        }

        #region PropertyObserver Methods
        /// <summary>
        /// From here on, each change of the manager's SelectedRule rebuilds the working list
        /// through SelectedRuleChanged.
        /// </summary>
        public void InitializePropertyObservers()
        {
            // Triggers
            _selectedRulePropertyObserver = new PropertyObserver<IRulesListManager>(_rulesListManager)
                .RegisterHandler(rulesList => rulesList.SelectedRule, x =>
                {
                    SelectedRuleChanged();
                });
        }

        public void CleanupPropertyObservers()
        {
            if (_selectedRulePropertyObserver != null)
            {
                _selectedRulePropertyObserver.UnregisterHandler(rulesList => rulesList.SelectedRule);
                _selectedRulePropertyObserver = null;
            }
        }

        public void Initialize()
        {
            if (!_initialized)
            {
                InitializePropertyObservers();
                _initialized = true;
            }
        }

        /// <summary>
        /// Calls base.Cleanup and removes the observer only once per Initialize; afterwards
        /// Initialize can register again, as the view does when it loads again.
        /// </summary>
        public override void Cleanup()
        {
            if (_initialized)
            {
                base.Cleanup();
                CleanupPropertyObservers();
                _initialized = false;
            }
        }
        #endregion
    }
}
