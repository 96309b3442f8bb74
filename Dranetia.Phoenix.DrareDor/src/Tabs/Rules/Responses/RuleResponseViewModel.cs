/*
 * Keeps a list of the responses of whichever rule the rules list manager has selected, and opens a
 * response configuration window for that rule through the window manager. A property observer on
 * the manager's SelectedRule drives the refresh. Initialize registers that observer and Cleanup
 * removes it, and the view calls these from its Loaded and Unloaded events. When the window
 * reports a change, the list is rebuilt and the parent RulesViewModel is asked to update the
 * rule's dirty state, but only while it is in edit mode.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    #region Class: RuleResponseViewModel

    //===========================================================================================================
    /// <summary>
    ///     ViewModel that manages the Rule response view.
    /// </summary>
    public class RuleResponseViewModel : CommonViewModelBase
    {
        #region Commands

        public RelayCommand ShowResponseConfigurationWindowCommand { get; private set; }

        #endregion Commands

        #region Public Manager fields
        
        /// <summary>
        /// Window manager used to show the response configuration window.
        /// </summary>
        private readonly IGlobalWindowManager _windowMgr;

        /// <summary>
        /// The currently selected rule.
        /// </summary>
        private DrareDorRuleModel _selectedRule;

        /// <summary>
        /// Collection of all the rules for the loaded domain.
        /// </summary>
        private readonly IRulesListManager _rulesListManager;

        /// <summary>
        /// ViewModel for the parent Rules View. Bindings that appear to be grabbing values from this ViewModel, are actually using the RulesViewModel
        /// </summary>
        private readonly RulesViewModel _rulesViewModel;

        #endregion Public Manager fields

        #region Private Manager fields

        /// <summary>
        /// Non-null only between InitializePropertyObservers and CleanupPropertyObservers; while it
        /// is set, changes to the manager's SelectedRule call SelectedRuleChanged.
        /// </summary>
        private PropertyObserver<IRulesListManager> _selectedRulePropertyObserver;

        #endregion Private Manager fields

        #region Public properties

        private ObservableCollection<IRuleResponse> _responseCollection = new ObservableCollection<IRuleResponse>();

        public bool IsEditModeActivated
        {
            get { return _isEditModeActivated; }
            set { Set(ref _isEditModeActivated, value); }
        }

        public ObservableCollection<IRuleResponse> ResponseCollection
        {
            get { return _responseCollection; }
            set { Set(ref _responseCollection, value); }
        }

        public DrareDorRuleModel SelectedRule
        {
            get { return _selectedRule; }
            set { Set(ref _selectedRule, value); }
        }

        #endregion Public properties
        #region private properties

        /// <summary>
        /// Holds the editing bool from the parent viewModel 
        /// </summary>
        private bool _isEditModeActivated;

        /// <summary>
        /// Lets Initialize and Cleanup be called repeatedly on each Loaded and Unloaded without
        /// registering the observer twice or unregistering it twice.
        /// </summary>
        private bool _initialized = false;

        #endregion private properties

        #region Constructor

        public RuleResponseViewModel(RulesViewModel rulesViewModel, IGlobalWindowManager windowMgr, IRulesListManager rulesListManager)
        {
            _rulesListManager = rulesListManager;
            _rulesViewModel = rulesViewModel;

            _windowMgr = windowMgr;

            ShowResponseConfigurationWindowCommand = new RelayCommand(ExecuteShowResponseConfigurationWindowCommand, CanExecuteShowResponseConfigurationWindowCommand);

            // The observer is live before the view loads, so the view's first Loaded call to
            // Initialize does nothing until a Cleanup resets the flag.
            Initialize();
        }

        #endregion Constructor

        #region Validation Helpers

        private bool CanExecuteShowResponseConfigurationWindowCommand()
        {
            return (SelectedRule != null && !_rulesListManager.IsVxVersionTooOld);
        }

        #endregion Validation Helpers

        #region Cleanup

        public override void Cleanup()
        {
            // When not initialized, base.Cleanup is skipped as well, so a second Unloaded in a row
            // has no effect.
            if (_initialized)
            {
                base.Cleanup();

                CleanupPropertyObservers();

                _initialized = false;
            }
        }

        public void CleanupPropertyObservers()
        {
            if (_selectedRulePropertyObserver != null)
            {
                // Unregisters by the same property expression that InitializePropertyObservers
                // registered.
                _selectedRulePropertyObserver.UnregisterHandler(rulesList => rulesList.SelectedRule);
                _selectedRulePropertyObserver = null;
            }
        }

        #endregion Cleanup

        #region Helper Methods

        #region Command Handlers

        private void ExecuteShowResponseConfigurationWindowCommand()
        {
            try
            {
                // The result is tested as a nullable bool: only true rebuilds the list, while
                // false or null leaves it untouched.
                var ruleResponseConfigChange = _windowMgr.ShowResponseConfigurationWindow(SelectedRule);

                if (ruleResponseConfigChange != null && (bool)ruleResponseConfigChange)
                {
                    // Clearing first means a rule whose responses are now empty shows an empty
                    // list, because no new collection is built in that case.
                    ResponseCollection?.Clear();
                    if (SelectedRule?.Responses?.Any() ?? false)
                    {
                        ResponseCollection = new ObservableCollection<IRuleResponse>(SelectedRule.Responses);
                    }
                    // Refreshes the list before checking the dirty state; the check itself happens
                    // only in edit mode.
                    HandleRuleModified(SelectedRule);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the window or the rebuild is logged and not rethrown, so the
                // list may already have been cleared at that point.
                Log.Error("Failed to launch response configuration window.", ex);
            }
        }

        #endregion Command Handlers

        public void HandleRuleModified(DrareDorRuleModel ruleModel)
        {
            if (ruleModel == null)
            {
                return;
            }

            // Outside edit mode a change is not reported to the parent, so the rule is not marked
            // dirty.
            if (_rulesViewModel.IsEditMode)
            {
                _rulesViewModel.UpdateIsRuleDirty(ruleModel);
            }
        }

        public void Initialize()
        {
            if (_initialized == false)
            {
                InitializePropertyObservers();

                _initialized = true;
            }
        }

        public void InitializePropertyObservers()
        {
            // The handler ignores the new value it is given and reads SelectedRule back from the
            // manager in SelectedRuleChanged.
            _selectedRulePropertyObserver = new PropertyObserver<IRulesListManager>(_rulesListManager)
                .RegisterHandler(rulesList => rulesList.SelectedRule, x => { SelectedRuleChanged(); });
        }

        private void SelectedRuleChanged()
        {
            ResponseCollection?.Clear();
            // For example, selecting a rule with two responses clears the old list and replaces it
            // with a new collection of those two. Selecting null, or a rule whose HasResponses is
            // false, leaves the cleared collection in place.
            SelectedRule = _rulesListManager.SelectedRule;
            if (SelectedRule?.HasResponses ?? false)
            {
                ResponseCollection = new ObservableCollection<IRuleResponse>(SelectedRule.Responses);
            }
        }

        #endregion Helper Methods
    }

    #endregion Class: RuleResponseViewModel
}
