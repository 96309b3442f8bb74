/*
 * Backs the window where a rule's responses are listed, added, categorized, converted, duplicated,
 * deleted and edited. It works on clones of the rule's responses until Save copies them back and
 * regenerates the rule's script. The loaded command fills the lookup lists: video data sources
 * through an Rx subscription, then relay outputs, users as email and SMS contacts, and monitors.
 * It then selects the first response. A serialized selection-changed handler flushes the previous
 * editor and refills the shared monitor, data source, relay, email and SMS editors from the new
 * response. Collection-changed handlers write later edits in those editors back into the selected
 * custom script response.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Audio;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Serves as its own IResponseSettingsViewModel for every response type that has no dedicated
    /// editor registered. Its explicit implementations at the end of the class do nothing on
    /// initialize or finalize, and they always report valid settings.
    /// </summary>
    public class ResponseConfigurationWindowViewModel : CommonViewModelBase, IResponseSettingsViewModel
    {
        #region Fields

        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISecurityManager _securityManager;
        private readonly ISerSystem _serenitySystem;
        private readonly ISiteListManager _siteManager;
        private readonly IModalDialogService _modalDialogService;
        private readonly ISerenityClientService _serClient;
        private readonly IMediaPlayer _mediaPlayer;

        //Data source
        private DrareDorDataSourceModel _selectedDataSource;

        // Monitor
        private DestinationMonitorModel _selectedMonitor;

        // selected response
        private IRuleResponse _selectedResponse;

        /// <summary>
        /// The response whose settings the selection-changed handler last pushed into the editors.
        /// Comparing against it tells a real selection change from a reselection. The save check
        /// exempts it because the active settings view model judges it instead.
        /// </summary>
        private IRuleResponse _loadedResponse;

        private DrareDorRuleModel _selectedRule;
        /// <summary>
        /// Completed with DrareDorDataSourceModels when a data source load ends, either normally or
        /// with a non-cancellation error. The recording sources window receives its task, so it can
        /// wait for data sources that are still arriving.
        /// </summary>
        private readonly TaskCompletionSource<IList<DrareDorDataSourceModel>> _dataSourceLoadingCompletionSource = new TaskCompletionSource<IList<DrareDorDataSourceModel>>();
        /// <summary>
        /// Cancelled in Cleanup. The data source subscription checks it on each batch, so batches
        /// arriving after the window has been cleaned up are not added.
        /// </summary>
        private readonly CancellationTokenSource _loadingCancellationToken = new CancellationTokenSource();

        //Relay
        private RelaySettingsViewModel _relaySettingsViewModel;

        //Filters
        private string _dataSourceFilterText;

        private bool _isLoading;

        /// <summary>
        /// True while the selection-changed handler rebuilds the shared editor collections. The SMS
        /// collection handler ignores changes during that time, so refilling the editor does not
        /// rewrite the new response's SMS recipients.
        /// </summary>
        private bool _loadingSelectedResponse;

        private bool _supportsSms;

        /// <summary>
        /// Starts true because data sources begin loading as soon as the window loads. Only
        /// FinalizeDataSourceLoading sets it to false.
        /// </summary>
        private bool _isLoadingDataSources = true;

        /// <summary>
        /// Starts as an empty disposable, so the loaded command and Cleanup can dispose it
        /// unconditionally before any subscription exists.
        /// </summary>
        private IDisposable _loadDataSourceSubscription = Disposable.Empty;
        /// <summary>
        /// Holds a count of one, so selection-changed handlers run one at a time. A selection
        /// reverted or changed while a handler is still awaiting waits until that handler releases
        /// it.
        /// </summary>
        private readonly SemaphoreSlim _selectedResponseChangedSemaphore = new SemaphoreSlim(1);
        private string _monitorFilterText;

        private bool _enableNextOppositeEventSelection;

        private CategoryType _selectedCategoryType;
        private IResponseSettingsViewModel _selectedResponseViewModel;
        /// <summary>
        /// Maps a response's runtime type to the settings view model that edits it. Only
        /// RuleResponseGenerateEventModel is registered in the constructor; every other type is
        /// edited through this class.
        /// </summary>
        private readonly Dictionary<Type, IResponseSettingsViewModel> _responseTypeToViewModel = new Dictionary<Type, IResponseSettingsViewModel>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Known users as email contacts, filled on load. SelectedEmailCollection holds the
        /// contacts shown for the current response and is mirrored into that response's email
        /// recipient list.
        /// </summary>
        public ObservableCollection<EmailModel> AvailableEmailCollection { get; } = new ObservableCollection<EmailModel>();
        public ObservableCollection<SmsModel> AvailableSmsCollection { get; } = new ObservableCollection<SmsModel>();
        /// <summary>
        /// Filled batch by batch by the data source subscription. The same collection instance is
        /// what the completion source hands to the recording sources window.
        /// </summary>
        public SynchronizedObservableCollection<DrareDorDataSourceModel> DrareDorDataSourceModels { get; } = new SynchronizedObservableCollection<DrareDorDataSourceModel>();
        public ObservableCollection<DrareDorRelayOutputModel> RelayOutputCollection { get; } = new ObservableCollection<DrareDorRelayOutputModel>();
        public ObservableCollection<DestinationMonitorModel> MonitorCollection { get; } = new ObservableCollection<DestinationMonitorModel>();
        public ObservableCollection<IRuleResponse> ResponseCollection { get; } = new ObservableCollection<IRuleResponse>();
        /// <summary>
        /// Receives each response removed by the delete command.
        /// </summary>
        private List<IRuleResponse> ResponsesPendingDelete { get; } = new List<IRuleResponse>();

        public ObservableCollection<EmailModel> SelectedEmailCollection { get; } = new ObservableCollection<EmailModel>();
        public ObservableCollection<SmsModel> SelectedSmsCollection { get; } = new ObservableCollection<SmsModel>();

#pragma warning disable CA1822 // Mark members as static
        /// <summary>
        /// Holds a RelayCommand&lt;string&gt; created in the constructor, enabled only for a
        /// non-empty number.
        /// </summary>
        public ICommand AddNewSmsCommand { get; }
#pragma warning restore CA1822 // Mark members as static

        #region RelayCommands
        public RelayCommand<string> AddNewEmailCommand { get; private set; }
        public RelayCommand AddNewResponseCommand { get; private set; }
        public RelayCommand<ICloseable> CancelCommand { get; private set; }
        public RelayCommand ConvertToCustomScriptCommand { get; private set; }
        public RelayCommand DeleteResponseCommand { get; private set; }
        public RelayCommand DuplicateResponseCommand { get; private set; }
        public IAsyncCommand LoadedCommand { get; }
        public IAsyncCommand ShowSelectRecordingSourcesWindowCommand { get; }
        public RelayCommand<ICloseable> SaveCommand { get; }
        public RelayCommand<SelectionChangedEventArgs> SelectedCategoryChangedCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> SelectedDataSourceChangedCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> SelectedMonitorChangedCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> SelectedPtzActionChangedCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> SelectedRelayTargetTypeChangedCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> SelectedRecordingSourceTypeChangedCommand { get; private set; }
        public IAsyncCommand<SelectionChangedEventArgs> SelectedResponseChangedCommand { get; private set; }
        public RelayCommand<SelectionChangedEventArgs> StopRecordingTriggerTypeChangedCommand { get; }
        public RelayCommand SelectStopRecordingSourceCommand { get; }
        public RelayCommand SelectStopRecordingSituationCommand { get; }

        #endregion RelayCommands

        public bool SupportsSms
        {
            get { return _supportsSms; }
            set { Set(ref _supportsSms, value); }
        }

        public bool CanAddResponse
        {
            // Only one response still waiting for a category may exist at a time. Adding, and with
            // it duplicating, stays blocked until that response gets a category.
            get { return ResponseCollection.All(resp => resp.ResponseType != RuleResponseType.NewResponse); }
        }

        public bool CanConvertToScript
        {
            get
            {
                if (SelectedResponse == null)
                {
                    return false;
                }

                if (SelectedResponse.ResponseType == RuleResponseType.NewResponse || SelectedResponse.ResponseType == RuleResponseType.InternalNotification)
                {
                    return false;
                }

                return true;
            }
        }

        public bool CanDeleteResponse
        {
            get { return SelectedResponse != null; }
        }

        public bool CanDuplicateResponse
        {
            // Duplication needs a selection and, like adding, no pending uncategorized response.
            get { return SelectedResponse != null && this.CanAddResponse; }
        }

        public bool CanEditCategory
        {
            // A category can only be picked while the response is still uncategorized. After that,
            // the category change command refuses to convert it.
            get { return SelectedResponse != null && SelectedResponse.CategoryType == CategoryType.None; }
        }

        public IList<CategoryType> CategoryTypes
        {
            // Each enum list property builds a new list on every read, with the values in the
            // enum's declaration order.
            get { return Enum.GetValues(typeof(CategoryType)).Cast<CategoryType>().ToList(); }
        }

        public Func<object, bool> DataSourceFilter
        {
            // Exposes the predicate as a delegate for the view's filtering. Changing
            // DataSourceFilterText only raises its own property change; re-applying the filter is
            // up to the view.
            get { return this.DataSourceFilterPredicate; }
        }

        public string DataSourceFilterText
        {
            get { return _dataSourceFilterText; }
            set { Set(ref _dataSourceFilterText, value); }
        }

        public bool HasResponses
        {
            get { return ResponseCollection.Count > 0; }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { Set(ref _isLoading, value); }
        }

        public bool IsLoadingDataSources
        {
            get
            {
                return _isLoadingDataSources;
            }

            set
            {
                Set(ref _isLoadingDataSources, value);
            }
        }

        public Func<object, bool> MonitorFilter
        {
            get { return this.MonitorFilterPredicate; }
        }

        public string MonitorFilterText
        {
            get { return _monitorFilterText; }
            set { Set(ref _monitorFilterText, value); }
        }

        public IList<PtzActionType> PtzActionTypes
        {
            get { return Enum.GetValues(typeof(PtzActionType)).Cast<PtzActionType>().ToList(); }
        }

        public RelaySettingsViewModel RelaySettingsViewModel
        {
            get { return _relaySettingsViewModel; }
            set { Set(ref _relaySettingsViewModel, value); }
        }

        /// <summary>
        /// Expected to be set after the select recording sources window has been closed.
        /// </summary>
        public SelectRecordingSourcesResponseModel SelectRecordingSourcesResult { get; private set; }

        public IList<RelayTargetType> RelayTargetTypes
        {
            get { return Enum.GetValues(typeof(RelayTargetType)).Cast<RelayTargetType>().ToList(); }
        }

        public DrareDorDataSourceModel SelectedDataSource
        {
            get { return _selectedDataSource; }
            set { Set(ref _selectedDataSource, value); }
        }

        public DestinationMonitorModel SelectedMonitor
        {
            get { return _selectedMonitor; }
            set { Set(ref _selectedMonitor, value); }
        }

        public IRuleResponse SelectedResponse
        {
            get { return _selectedResponse; }
            set
            {
                // When SMS is not supported, any custom script response that becomes selected is
                // switched to send email before it is stored, even if email was off.
                if (!SupportsSms && value is RuleResponseCustomScriptModel customScriptModel)
                {
                    customScriptModel.SendEmail = true;
                }

                Set(ref _selectedResponse, value);
            }
        }

        public IResponseSettingsViewModel SelectedResponseViewModel
        {
            get { return _selectedResponseViewModel; }
            set { Set(ref _selectedResponseViewModel, value); }
        }

        internal RuleResponseCustomScriptModel SelectedCustomResponse
        {
            // Null whenever nothing is selected or the selection is not a custom script model.
            // Most handlers below use this null to skip their work.
            get { return SelectedResponse as RuleResponseCustomScriptModel; }
        }

        public DrareDorRuleModel SelectedRule
        {
            get { return _selectedRule; }
            set
            {
                // Set returns true only when the value really changed, so assigning the same rule
                // again does not re-read its next-opposite-event setting.
                if (Set(ref _selectedRule, value))
                {
                    this.OnSelectedRuleChanged();
                }
            }
        }

        public IList<SourceTargetType> SourceTargetTypes
        {
            get { return Enum.GetValues(typeof(SourceTargetType)).Cast<SourceTargetType>().ToList(); }
        }

        public IList<TimeUnitType> TimeUnitTypes
        {
            get { return Enum.GetValues(typeof(TimeUnitType)).Cast<TimeUnitType>().ToList(); }
        }

        public IList<StartRecordingType> StartRecordingTypes
        {
            get { return Enum.GetValues(typeof(StartRecordingType)).Cast<StartRecordingType>().ToList(); }
        }

        public IList<StopRecordingTriggerType> StopRecordingTriggerTypes
        {
            get { return Enum.GetValues(typeof(StopRecordingTriggerType)).Cast<StopRecordingTriggerType>().ToList(); }
        }

        public bool EnableNextOppositeEventSelection
        {
            get => _enableNextOppositeEventSelection;
            set
            {
                Set(ref _enableNextOppositeEventSelection, value);
            }
        }

        public bool IsSelectedRecordingSources
        {
            get
            {
                // True only for a custom script response whose recording starts from selected
                // sources. Handlers notify it by hand, because it depends on a property of the
                // response rather than of this class.
                return SelectedResponse is RuleResponseCustomScriptModel model && model.StartRecordingType == StartRecordingType.SelectedSources;
            }
        }

        public CategoryType SelectedCategoryType
        {
            get => _selectedCategoryType;
            private set => Set(ref _selectedCategoryType, value);
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Wires the relay and recipient collections to handlers that mirror their changes into the
        /// selected custom script response. It then creates every command and registers the
        /// dedicated editor for generate event responses.
        /// </summary>
        public ResponseConfigurationWindowViewModel(IGlobalWindowManager windowMgr, ISecurityManager securityManager, ISiteListManager siteManager, ISerenityClientService serenityClient, Dranetia.Phoenix.Common.Threading.ISchedulerFactory schedulerFactory, IModalDialogService modalDialogService, IMediaPlayer mediaPlayer)
        {
            _windowMgr = windowMgr;
            _securityManager = securityManager;
            _serenitySystem = securityManager.SerSystem;
            _siteManager = siteManager;
            _modalDialogService = modalDialogService;
            _serClient = serenityClient;
            _mediaPlayer = mediaPlayer;

            _relaySettingsViewModel = new RelaySettingsViewModel(schedulerFactory);
            // Every change to the relay view model's SelectedSources flows through
            // SelectedRelaySources_OnCollectionChanged into the selected response's relay source
            // IDs.
            _relaySettingsViewModel.SelectedSources.CollectionChanged += this.SelectedRelaySources_OnCollectionChanged;

            this.SelectedEmailCollection.CollectionChanged += this.SelectedEmailCollection_OnCollectionChanged;
            this.SelectedSmsCollection.CollectionChanged += this.SelectedSmsCollection_OnCollectionChanged;

            this.AddNewResponseCommand = new RelayCommand(this.ExecuteAddNewResponseCommand);
            this.CancelCommand = new RelayCommand<ICloseable>(this.ExecuteCancelCommand);
            this.ConvertToCustomScriptCommand = new RelayCommand(this.ExecuteConvertToCustomScriptCommand, this.CanExecuteConvertToCustomScriptCommand);
            this.DeleteResponseCommand = new RelayCommand(this.ExecuteDeleteResponseCommand);
            this.DuplicateResponseCommand = new RelayCommand(this.ExecuteDuplicateResponseCommand);
            this.LoadedCommand = new AsyncDelegateCommand(this.ExecuteLoadedCommand);
            this.SaveCommand = new RelayCommand<ICloseable>(this.ExecuteSaveCommand, this.CanExecuteSaveCommand);
            this.SelectedCategoryChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteSelectedCategoryChangedCommand);
            this.SelectedResponseChangedCommand = new AsyncDelegateCommand<SelectionChangedEventArgs>(this.ExecuteSelectedResponseChangedCommand);
            this.SelectedPtzActionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteSelectedPtzActionChangedCommand);
            this.SelectedDataSourceChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteSelectedDataSourceChangedCommand);
            this.SelectedMonitorChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteSelectedMonitorChangedCommand);
            this.SelectedRelayTargetTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteSelectedRelayTargetTypeChangedCommand);
            this.SelectedRecordingSourceTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteSelectedRecordingSourceTypeChangedCommand);
            this.AddNewEmailCommand = new RelayCommand<string>(this.ExecuteAddNewEmailCommand, this.CanExecuteAddNewEmailCommand);
            this.AddNewSmsCommand = new RelayCommand<string>(this.ExecuteAddNewSmsCommand, this.CanExecuteAddNewSmsCommand);
            this.ShowSelectRecordingSourcesWindowCommand = new AsyncDelegateCommand(this.ExecuteShowSelectRecordingSourcesWindowCommand);
            this.StopRecordingTriggerTypeChangedCommand = new RelayCommand<SelectionChangedEventArgs>(this.ExecuteStopRecordingTriggerTypeChangedCommand);
            this.SelectStopRecordingSituationCommand = new RelayCommand(this.ExecuteSelectStopRecordingSituationCommand);
            this.SelectStopRecordingSourceCommand = new RelayCommand(this.ExecuteSelectStopRecordingSourceCommand, this.CanExecuteSelectStopRecordingSourceCommand);

            this._responseTypeToViewModel.Add(typeof(RuleResponseGenerateEventModel), new InternalNotificationSettingsViewModel(this._mediaPlayer, this._modalDialogService, this._serClient, this._windowMgr));
            // Assigned to the field rather than the property, so no change notification is raised
            // during construction. This class stays the editor until a response of a registered
            // type is selected.
            this._selectedResponseViewModel = this;
        }

        /// <summary>
        /// Ends data source loading: the subscription is disposed and the token cancelled, so a
        /// batch still in flight stops at its cancellation check instead of reaching the
        /// collection.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            this._loadDataSourceSubscription.Dispose();
            this._loadingCancellationToken.Cancel();
            this._loadingCancellationToken.Dispose();
        }
        #endregion Constructor

        #region CanExecute

        private bool CanExecuteAddNewEmailCommand(string emailAddress)
        {
            return !string.IsNullOrEmpty(emailAddress);
        }

        private bool CanExecuteAddNewSmsCommand(string smsNumber)
        {
            return !string.IsNullOrEmpty(smsNumber);
        }

        private bool CanExecuteSaveCommand(ICloseable dialog)
        {
            // Saving requires three things. Every response must have a category, and every
            // response other than the one open in the editor must report valid settings. The open
            // editor's own check must also pass, since its edits may not have been written to the
            // response yet.
            return ResponseCollection.All(resp => resp.ResponseType != RuleResponseType.NewResponse) &&
                   ResponseCollection.All(resp => resp == this._loadedResponse || resp.AreSettingsValid()) &&
                   SelectedResponseViewModel.AreSettingsValid();
        }

        #endregion CanExecute

        #region Private Methods

        /// <summary>
        /// Matches a case-insensitive substring of the data source's DisplayNameWithNumber. Items
        /// that are not data source models are always rejected, and an empty filter accepts every
        /// data source. For example, filter text LOB accepts a name containing lobby.
        /// </summary>
        private bool DataSourceFilterPredicate(object arg)
        {
            if (!(arg is DrareDorDataSourceModel device))
            {
                return false;
            }

            if (string.IsNullOrEmpty(DataSourceFilterText))
            {
                return true;
            }

            string lowerFilterText = DataSourceFilterText.ToLower();

            if (device.DisplayNameWithNumber.ToLower().Contains(lowerFilterText))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves typed text in order: first against known users, by email or username ignoring
        /// case, then against recipients already chosen. Only then does it add a free-form address.
        /// Typing a known user's username adds that user unless they are already selected. Typing a
        /// known user's email adds the user with a warning that the address belongs to them.
        /// </summary>
        private void ExecuteAddNewEmailCommand(string newEmail)
        {
            var existingUser = AvailableEmailCollection.FirstOrDefault(sm => newEmail.Equals(sm.Email, StringComparison.OrdinalIgnoreCase) ||
                                                                             newEmail.Equals(sm.Username, StringComparison.OrdinalIgnoreCase));
            if (existingUser != null)
            {
                if (SelectedEmailCollection.Contains(existingUser) && newEmail.Equals(existingUser.Username, StringComparison.OrdinalIgnoreCase))
                {
                    // If the username of an already added user was inputted, abort and show a warning.
                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleUserAlreadyAddedDialogHeader, string.Format(PhoenixStrings.RuleUserAlreadyAddedDialogContentFormat, existingUser.NameWithSuffix)));
                }
                else if (SelectedEmailCollection.Any(sm => newEmail.Equals(sm.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    // If the email of an already added contact was inputted, abort and show a warning.
                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleUserOrEmailAlreadyAddedDialogHeader, PhoenixStrings.RuleUserEmailAlreadyAddedDialogContent));
                }
                else
                {
                    // If the inputted email matches the available user email, show a conflict warning and add both.
                    if (newEmail.Equals(existingUser.Email, StringComparison.OrdinalIgnoreCase))
                    {
                        _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleEmailMatchesExistingUserDialogHeader, string.Format(PhoenixStrings.RuleEmailMatchesAvailUserDialogContentFormat, existingUser.NameWithSuffix)));
                    }

                    // The matched user object itself is added, so the collection handler records
                    // this recipient by username rather than by the typed text.
                    SelectedEmailCollection.Add(existingUser);
                }
            }
            else if (SelectedEmailCollection.Any(sm => newEmail.Equals(sm.Email, StringComparison.OrdinalIgnoreCase)))
            {
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleUserOrEmailAlreadyAddedDialogHeader, PhoenixStrings.RuleUserEmailAlreadyAddedDialogContent));
            }
            else
            {
                // An unknown address becomes a contact with no username, so the collection handler
                // stores the address itself as the recipient.
                var newEmailModel = new EmailModel();
                newEmailModel.Email = newEmail;
                newEmailModel.Name = newEmail;
                SelectedEmailCollection.Add(newEmailModel);
            }
        }

        /// <summary>
        /// Follows the same resolution order as the email command, but numbers are compared with
        /// NumbersAreEqual. For example, typing 12-34 matches a stored (12) 34, because both reduce
        /// to 1234.
        /// </summary>
        private void ExecuteAddNewSmsCommand(string newSms)
        {
            var existingUser = AvailableSmsCollection.FirstOrDefault(sm => NumbersAreEqual(newSms, sm.Number) ||
                                                                             newSms.Equals(sm.Username, StringComparison.OrdinalIgnoreCase));
            if (existingUser != null)
            {
                if (SelectedSmsCollection.Contains(existingUser) && newSms.Equals(existingUser.Username, StringComparison.OrdinalIgnoreCase))
                {
                    // If the username of an already added user was inputted, abort and show a warning.
                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleUserAlreadyAddedDialogHeader, string.Format(PhoenixStrings.RuleUserAlreadyAddedDialogContentFormat, existingUser.NameWithSuffix)));
                }
                else if (SelectedSmsCollection.Any(sm => NumbersAreEqual(newSms, sm.Number)))
                {
                    // If the phone of an already added contact was inputted, abort and show a warning.
                    _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleUserOrPhoneAlreadyAddedDialogHeader, PhoenixStrings.RuleUserPhoneAlreadyAddedDialogContent));
                }
                else
                {
                    // If the inputted phone matches the available user phone, show a conflict warning and add both.
                    if (NumbersAreEqual(newSms, existingUser.Number))
                    {
                        _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RulePhoneMatchesExistingUserDialogHeader, string.Format(PhoenixStrings.RulePhoneMatchesAvailUserDialogContentFormat, existingUser.NameWithSuffix)));
                    }

                    // Adding the user object makes the SMS handler store the username rather than
                    // the typed number.
                    SelectedSmsCollection.Add(existingUser);
                }
            }
            else if (SelectedSmsCollection.Any(sm => NumbersAreEqual(newSms, sm.Number)))
            {
                _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.RuleUserAlreadyAddedDialogHeader, PhoenixStrings.RuleUserPhoneAlreadyAddedDialogContent));
            }
            else
            {
                // An unknown number becomes a contact with no username, so the SMS handler stores
                // the number itself as the recipient.
                var newSmsModel = new SmsModel();
                newSmsModel.Number = newSms;
                newSmsModel.Name = newSms;
                SelectedSmsCollection.Add(newSmsModel);
            }
        }

        /// <summary>
        /// Compares two phone numbers, ignoring any punctuations; a contact with no number equals none.
        /// </summary>
        private bool NumbersAreEqual(string num1, string num2) =>
            !string.IsNullOrEmpty(num2) && RemoveFormatting(num1).Equals(RemoveFormatting(num2), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Strips only parentheses, hyphens and spaces; dots, plus signs and letters remain and
        /// take part in the comparison. A null number becomes empty, and both (12) 34-56 and 123456
        /// become 123456.
        /// </summary>
        private string RemoveFormatting(string number) =>
            System.Text.RegularExpressions.Regex.Replace(number ?? "", @"[()\- ]", "");

        /// <summary>
        /// Adds a placeholder response with no category and selects it. The category change command
        /// later swaps it for a concrete response.
        /// </summary>
        private void ExecuteAddNewResponseCommand()
        {
            var newResponse = new RuleResponseNewResponseModel();
            ResponseCollection.Add(newResponse);
            SelectedResponse = newResponse;
        }

        /// <summary>
        /// Runs at the start of every load, so loading the window again refills the lists rather
        /// than appending duplicates.
        /// </summary>
        private void ClearCollections()
        {
            // Empty collections of existing data before loading new data
            ResponseCollection.Clear();
            DrareDorDataSourceModels.Clear();
            AvailableEmailCollection.Clear();
            AvailableSmsCollection.Clear();
            RelayOutputCollection.Clear();
            MonitorCollection.Clear();
            SelectedEmailCollection.Clear();
            SelectedSmsCollection.Clear();
        }

        /// <summary>
        /// Closes with a false result without touching SelectedRule, so every edit made on the
        /// cloned responses is discarded.
        /// </summary>
        private void ExecuteCancelCommand(ICloseable dialog)
        {
            dialog.DialogResult = false;
            dialog.Close();
        }

        private bool CanExecuteConvertToCustomScriptCommand()
        {
            // Enabled only for a custom script model that is not marked inactive.
            return SelectedResponse is RuleResponseCustomScriptModel responseCustomScript &&
                   !responseCustomScript.IsRuleResponseInactive;
        }

        private void ExecuteConvertToCustomScriptCommand()
        {
            if (!(SelectedResponse is RuleResponseCustomScriptModel selectedResponse))
            {
                return;
            }

            var dialog = new ConfirmationDialog(new ConfirmationDialogViewModel(null,
                                                                                PhoenixStrings.ConvertToCustomScriptWarning,
                                                                                new DialogButtonDefaultCancel(PhoenixStrings.CancelLabel),
                                                                                new DialogButtonModel(PhoenixStrings.ConvertLabel))
                                                    { DialogStatus = DialogStatus.Warning })
            {
                IsHeaderVisible = false
            };

            // Anything but an explicit confirm, including closing the dialog, leaves the response
            // unchanged.
            if (_modalDialogService.ShowModalDialog(dialog) != true)
            {
                return;
            }
            // The replacement keeps the old response's ScriptData. It takes the actions generated
            // from the old response's settings as its editable script text.
            var newResponse = new RuleResponseCustomScriptModel { ResponseType = RuleResponseType.CustomScript,
                                                                  ScriptData = selectedResponse.ScriptData,
                                                                  CustomScriptData = selectedResponse.GenerateScriptActions(),
                                                                  CategoryType = CategoryType.CustomScript };
            // Gives the replacement the lowest display number free among custom script responses.
            // This is worked out while the old response is still in the list.
            SetResponseType(newResponse, newResponse.ResponseType);
            // The selection is cleared before the old response is removed, and it is set again
            // only after the replacement sits at the same index. This keeps the list order and
            // keeps the selection from pointing at a removed item.
            int selectedResponseIndex = ResponseCollection.IndexOf(SelectedResponse);
            SelectedResponse = null;
            ResponseCollection.RemoveAt(selectedResponseIndex);
            ResponseCollection.Insert(selectedResponseIndex, newResponse);
            SelectedResponse = newResponse;
        }

        private void ExecuteDeleteResponseCommand()
        {
            // If there is no response selected return
            if (SelectedResponse == null)
            {
                return;
            }

            // Only the Delete button proceeds; Cancel or closing the dialog returns with nothing
            // removed.
            if (this._windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                string.Format(PhoenixStrings.DeleteResponseConfirmationHeader, SelectedResponse.DisplayName),
                PhoenixStrings.DeleteResponseConfirmationDescriptionLine,
                new DialogButtonDefaultCancel(PhoenixStrings.CancelButton),
                new DialogButtonModel(PhoenixStrings.DeleteButtonText))) != true)
            {
                return;
            }

            ResponsesPendingDelete.Add(SelectedResponse);

            // Read before the selection is cleared, since the category is needed to renumber the
            // remaining responses.
            CategoryType removedType = SelectedResponse.CategoryType;

            var index = ResponseCollection.IndexOf(SelectedResponse);
            SelectedResponse = null;
            ResponseCollection.RemoveAt(index);

            // Closes gaps in display numbers within the removed category: a number drops by one
            // only when no response of that category holds the number just below it. With 0, 1 and
            // 2 listed in that order and 1 deleted, 0 stays and 2 becomes 1. With 0 deleted, 1
            // becomes 0 and then 2 becomes 1, because the check sees numbers already lowered in
            // the same pass.
            var responsesOfCategory = ResponseCollection.Where(resp => resp.CategoryType == removedType).ToList();

            foreach (var response in responsesOfCategory)
            {
                if (response.DisplayNumber > 0)
                {
                    if (responsesOfCategory.All(resp => resp.DisplayNumber != response.DisplayNumber - 1))
                    {
                        response.DisplayNumber--;
                    }
                }
            }
        }

        private void ExecuteDuplicateResponseCommand()
        {
            if (SelectedResponse == null)
            {
                return;
            }

            // Flushes the open editor first, so the copy includes edits not yet written to the
            // response. The copy then gets the next free display number for its type and becomes
            // the selection.
            SelectedResponseViewModel.FinalizeChangesToResponse();
            var duplicate = SelectedResponse.Duplicate();
            SetResponseType(duplicate, duplicate.ResponseType);
            ResponseCollection.Add(duplicate);
            SelectedResponse = duplicate;
        }

        /// <summary>
        /// Refills every list from scratch on each load. Responses are cloned from the rule, so
        /// edits stay local until Save. Data sources load through a subscription that runs
        /// alongside the awaited steps that follow, which load relay outputs, SMS support, users
        /// and monitors in that order. Any exception ends the remaining steps, but the finally
        /// block still runs.
        /// </summary>
        private async Task ExecuteLoadedCommand()
        {
            try
            {
                IsLoading = true;
                ClearCollections();

                // Load responses if shown from rule
                if (SelectedRule != null)
                {
                    foreach (var response in SelectedRule.Responses)
                    {
                        ResponseCollection.Add(response.Clone());
                    }
                }

                // Disposes any subscription left from an earlier load, so two subscriptions never
                // add to the same collection.
                this._loadDataSourceSubscription.Dispose();
                this._loadDataSourceSubscription = this._securityManager.Repository
                    .GetAllDataSourcesAsync()
                    .Observable
                    .Subscribe(
                        p =>
                        {
                            // Stops adding batches once Cleanup has cancelled loading.
                            this._loadingCancellationToken.Token.ThrowIfCancellationRequested();
                            if (p?.Data?.Any() == true)
                            {
                                // Keeps only data sources whose type reads Video, ignoring case.
                                // Each batch the observable delivers is appended to the
                                // collection.
                                this.DrareDorDataSourceModels.AddRange(p.Data.Where(serDataSource => string.Equals(serDataSource.DataSourceType.ToString(), "Video", StringComparison.OrdinalIgnoreCase)).Select(serDataSource => new DrareDorDataSourceModel(serDataSource)));
                            }
                        },
                        ex =>
                        {
                            // A cancellation error is neither logged nor finalized, so that load
                            // leaves IsLoadingDataSources set and does not complete the task
                            // itself.
                            if (!(ex is OperationCanceledException))
                            {
                                Log.Error("Failed to load datasources", ex);
                                this.FinalizeDataSourceLoading();
                            }
                        },
                        this.FinalizeDataSourceLoading
                    );

                // Relay outputs are sorted by name before being stored, which fixes the order of
                // the relay source list later built from them.
                var relayOutputs = await _serClient.GetRelayOutputsAsync();
                RelayOutputCollection.AddRange(relayOutputs.OrderBy(r => r.Name));

                // The relay view model builds and filters its source list through these callbacks,
                // so it must receive them before GetAvailableSourceList runs. By this point the
                // relay output collection is already filled.
                this.RelaySettingsViewModel.LoadSourceAction = LoadAvailableRelayOutputs;
                this.RelaySettingsViewModel.FilterSourceViewAction = FilterRelayOutputs;
                this.RelaySettingsViewModel.GetAvailableSourceList();


                // SMS support follows the system configuration's HasTwilioLinks flag. It drives
                // the SelectedResponse setter's switch to email for custom script responses.
                this.SupportsSms = (await _serenitySystem.GetConfigAsync()).HasTwilioLinks;

                foreach (var user in await _serenitySystem.GetUsersAsync())
                {
                    // Restricted users are left out. Every other user becomes both an email
                    // contact and an SMS contact carrying the user name, even when their email or
                    // phone number is empty.
                    if (!user.IsRestrictedUser)
                    {
                        var emailModel = new EmailModel
                        {
                            Username = user.Name,
                            Email = user.Email,
                            FirstName = user.FirstName,
                            LastName = user.LastName
                        };
                        emailModel.Name = emailModel.GetNameFromUserData();
                        AvailableEmailCollection.Add(emailModel);

                        var smsModel = new SmsModel
                        {
                            Username = user.Name,
                            Number = user.PhoneNumber,
                            FirstName = user.FirstName,
                            LastName = user.LastName
                        };
                        smsModel.Name = smsModel.GetNameFromUserData();
                        AvailableSmsCollection.Add(smsModel);
                    }
                }


                var devices = await _serenitySystem.GetUIAndMonitorDevicesAsync();

                // Devices are visited in name order, and each monitor on each device becomes one
                // destination entry. The entry's ID is the monitor's number as text, or null for a
                // null monitor.
                foreach (var serDevice in devices.OrderBy(d => d.Name))
                {
                    foreach (var serMonitor in await serDevice.GetMonitorsAsync())
                    {
                        var monitorModel = new DestinationMonitorModel(serDevice)
                        {
                            MonitorId = serMonitor?.Number.ToString()
                        };
                        MonitorCollection.Add(monitorModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while loading sources", ex);
            }
            finally
            {
                IsLoading = false;
                // I don't know why the binding doesn't work automatically but this will
                // cause the response to be properly selected.
                if (HasResponses)
                {
                    // Runs even when loading failed part way, so responses cloned before the
                    // failure still get a selection.
                    SelectedResponse = ResponseCollection.First();
                    this.NotifyPropertyChanged(nameof(SelectedResponse));
                }
            }
        }

        /// <summary>
        /// With forced false, the window opens only when the custom response has neither tags nor
        /// data sources selected, so earlier choices are kept. Only a MODIFIED result replaces both
        /// lists; any other result leaves them as they were. The window gets the data source
        /// loading task and may open before loading has finished.
        /// </summary>
        private async Task ShowSelectRecordingSourcesWindow(bool forced)
        {
            var customResponse = SelectedResponse as RuleResponseCustomScriptModel;
            var selectedTags = customResponse?.SelectedTags;
            var selectedDataSourceIds = customResponse?.SelectedDataSourceIds;
            // The && binds tighter than the ||, so forced alone is enough to open the window.
            if (forced || (selectedTags?.Count ?? 0) == 0 && (selectedDataSourceIds?.Count ?? 0) == 0)
            {
                SelectRecordingSourcesResult = await _windowMgr.ShowSelectRecordingSourcesWindow(this._dataSourceLoadingCompletionSource.Task,
                                                                                                 selectedTags,
                                                                                                 selectedDataSourceIds);

                if (SelectRecordingSourcesResult.SelectRecordingSourcesResponseType == SelectRecordingSourcesResponseType.MODIFIED)
                {
                    customResponse?.SelectedTags?.Clear();
                    customResponse?.SelectedDataSourceIds?.Clear();

                    if (SelectRecordingSourcesResult.SelectedTags.Count > 0)
                    {
                        customResponse?.SelectedTags?.AddRange(SelectRecordingSourcesResult.SelectedTags);
                    }

                    if (SelectRecordingSourcesResult.SelectedDataSourceIds.Count > 0)
                    {
                        customResponse?.SelectedDataSourceIds?.AddRange(SelectRecordingSourcesResult.SelectedDataSourceIds);
                    }
                }
            }

            // Raised whether or not the window opened, so the view re-reads the response's source
            // selections.
            this.NotifyPropertyChanged(nameof(SelectedResponse));
        }

        private async Task ExecuteShowSelectRecordingSourcesWindowCommand()
        {
            await this.ShowSelectRecordingSourcesWindow(forced: true);
        }

        private void ExecuteSaveCommand(ICloseable dialog)
        {
            // Writes pending editor changes into the response first. Then each custom script
            // response's inactive status is set from the next-opposite-event option, the rule's
            // responses are replaced, and the rule's script is regenerated before the dialog
            // closes with a true result.
            this.SelectedResponseViewModel.FinalizeChangesToResponse();

            // Go through the responses to determine whether they are inactive
            ResponseCollection.OfType<RuleResponseCustomScriptModel>().ForEach(r => r.UpdateInactiveStatus(!this.EnableNextOppositeEventSelection));

            // The rule's list is cleared and refilled rather than replaced, so it ends up holding
            // the same edited response objects this window worked on.
            SelectedRule.Responses.Clear();
            SelectedRule.Responses.AddRange(ResponseCollection);

            SelectedRule.GenerateScript();
            dialog.DialogResult = true;
            dialog.Close();
        }

        /// <summary>
        /// Turns the placeholder response into a concrete one when the user picks its category. The
        /// placeholder is removed, and a new model for the category is created and added at the end
        /// of the list. It is then given the lowest free display number for the mapped response
        /// type. A category with no mapping keeps RuleResponseType.NewResponse as that type.
        /// </summary>
        private void ExecuteSelectedCategoryChangedCommand(SelectionChangedEventArgs e)
        {
            // Here we handle tunneling of the event, which happens when a combo box
            // within the content tree changes. We only want the combo box change event
            // triggered once, not multiple times.
            if (e.Source.GetType() == typeof(ComboBox) && ((ComboBox)e.Source).SelectedItem != ((ComboBox)e.Source).SelectedValue)
            {
                return;
            }
            if (e.AddedItems.Count > 0)
            {
                if (SelectedResponse == null)
                {
                    return;
                }
                //We convert the previously New Response to a specific category when user performs a selection action otherwise we clear the view and redraw when it happens
                if (SelectedResponse.ResponseType != RuleResponseType.NewResponse)
                {
                    Log.Warn($"Response category changed while non-new response was selected. Aborting.");
                    return;
                }

                // AddedItems[0] must be a CategoryType; the cast throws for any other item.
                var category = (CategoryType)e.AddedItems[0];
                if (category == CategoryType.None)
                {
                    return;
                }

                // Create the response of the given category
                ResponseCollection.Remove(SelectedResponse);
                var responseType = RuleResponseType.NewResponse;
                if (category == CategoryType.ActivateRelays)
                {
                    responseType = RuleResponseType.ActivateRelays;
                }
                else if (category == CategoryType.BookmarkRecording)
                {
                    responseType = RuleResponseType.Bookmark;
                }
                else if (category == CategoryType.CustomScript)
                {
                    responseType = RuleResponseType.CustomScript;
                }
                else if (category == CategoryType.DisplayVideo)
                {
                    responseType = RuleResponseType.DisplayVideo;
                }
                else if (category == CategoryType.PtzPresetPattern)
                {
                    responseType = RuleResponseType.GoToPreset;
                }
                else if (category == CategoryType.ExternalNotification)
                {
                    responseType = RuleResponseType.SendNotification;
                }
                else if (category == CategoryType.Recording)
                {
                    responseType = RuleResponseType.Recording;
                }
                else if (category == CategoryType.InternalNotification)
                {
                    responseType = RuleResponseType.InternalNotification;
                }
                
                if (category == CategoryType.InternalNotification)
                {
                    var situationType = Dranetia.Phoenix.DrareDor.Models.RuleResponseGenerateEventModel.GetNewSituationType(Dranetia.Phoenix.Common.Model.SituationType.InternalToVxToolbox);
                    // Builds the response from a new situation type and the selected rule's name,
                    // so SelectedRule must be set before this category is picked.
                    SelectedResponse = new RuleResponseGenerateEventModel(situationType, SelectedRule.Name);
                }
                else if (category == CategoryType.CustomScript)
                {
                    // Only the custom script category starts with the default script template.
                    // Every other category starts from an empty custom script model carrying just
                    // the category.
                    SelectedResponse = new RuleResponseCustomScriptModel()
                    {
                        CustomScriptData = PhoenixStrings.CustomScriptDefaultTemplate,
                        CategoryType = category
                    };
                }
                else
                {
                    SelectedResponse = new RuleResponseCustomScriptModel()
                    {
                        CategoryType = category
                    };
                }
                ResponseCollection.Add(SelectedResponse);
                SetResponseType(SelectedResponse, responseType);
            }

            // Reached after a conversion or when the event added nothing. The early returns above
            // skip these notifications.
            this.NotifyPropertyChanged(nameof(this.CanDuplicateResponse));
            this.NotifyPropertyChanged(nameof(this.CanAddResponse));
            this.NotifyPropertyChanged(nameof(this.CanDeleteResponse));
            this.NotifyPropertyChanged(nameof(this.CanConvertToScript));
            this.NotifyPropertyChanged(nameof(this.CanEditCategory));
        }

        private void ExecuteSelectedDataSourceChangedCommand(SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Stores the picked data source's ID on the selected custom script response. An
                // empty added list, a non data source item or a non custom script selection
                // changes nothing.
                var selectedDataSource = e.AddedItems[0] as DrareDorDataSourceModel;
                if (selectedDataSource == null || SelectedCustomResponse == null)
                {
                    return;
                }

                SelectedCustomResponse.DataSourceID = selectedDataSource.DataSourceID;
            }
        }

        private void ExecuteSelectedMonitorChangedCommand(SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Stores the picked monitor's ID on the selected custom script response. The same
                // cases as for data sources change nothing.
                var selectedMonitor = e.AddedItems[0] as DestinationMonitorModel;
                if (selectedMonitor == null || SelectedCustomResponse == null)
                {
                    return;
                }
                SelectedCustomResponse.MonitorID = selectedMonitor.MonitorId;
            }
        }

        private void ExecuteSelectedPtzActionChangedCommand(SelectionChangedEventArgs e)
        {
            // Here we handle tunneling of the event, which happens when a combo box
            // within the content tree changes. We only want the combo box change event
            // triggered once, not multiple times.
            if (e.Source.GetType() == typeof(ComboBox) && ((ComboBox)e.Source).SelectedItem != ((ComboBox)e.Source).SelectedValue)
            {
                return;
            }
            if (e.AddedItems.Count > 0)
            {
                if (SelectedResponse == null)
                {
                    return;
                }
                var action = (PtzActionType)e.AddedItems[0];

                // Maps GoToPreset and StartPattern to their response types, and any other action
                // to StopPattern. Only a PTZ category response whose type differs is changed, and
                // SetResponseType also gives it a new display number for that type.
                var responseType = action == PtzActionType.GoToPreset ?
                    RuleResponseType.GoToPreset :
                    action == PtzActionType.StartPattern ? RuleResponseType.StartPattern : RuleResponseType.StopPattern;
                if (SelectedResponse.CategoryType == CategoryType.PtzPresetPattern &&
                    SelectedResponse.ResponseType != responseType)
                {
                    SetResponseType(SelectedResponse, responseType);
                }
            }
        }

        private void ExecuteSelectedRelayTargetTypeChangedCommand(SelectionChangedEventArgs e)
        {
            // Here we handle tunneling of the event, which happens when a combo box
            // within the content tree changes. We only want the combo box change event
            // triggered once, not multiple times.
            if (e.Source.GetType() == typeof(ComboBox) && ((ComboBox)e.Source).SelectedItem != ((ComboBox)e.Source).SelectedValue)
            {
                return;
            }
            if (e.AddedItems.Count > 0)
            {
                // Target None clears the response's relay sources. Any other target appends the
                // IDs currently selected in the relay view model.
                var target = (RelayTargetType)e.AddedItems[0];

                if (RelayTargetType.None == target)
                {
                    SelectedCustomResponse?.SelectedRelaySources?.Clear();
                }
                else if (this.RelaySettingsViewModel?.SelectedSources != null)
                {
                    SelectedCustomResponse?.SelectedRelaySources?.AddRange(this.RelaySettingsViewModel.SelectedSources.Select(x => x.SourceID));
                }
            }
        }

        private async void ExecuteSelectedRecordingSourceTypeChangedCommand(SelectionChangedEventArgs e)
        {
            // Notified before the tunnelling check, so the view updates on every event, even ones
            // that go no further.
            this.NotifyPropertyChanged(nameof(this.IsSelectedRecordingSources));

            // Here we handle tunneling of the event, which happens when a combo box
            // within the content tree changes. We only want the combo box change event
            // triggered once, not multiple times.
            if (e.Source.GetType() == typeof(ComboBox) && ((ComboBox)e.Source).SelectedItem != ((ComboBox)e.Source).SelectedValue)
            {
                return;
            }
            if (e.AddedItems.Count > 0)
            {
                var sourcesType = (StartRecordingType)e.AddedItems[0];
                // Prompts for sources only when selected sources was picked for a custom script
                // response. Because forced is false, the window opens only when no sources are
                // chosen yet.
                if (sourcesType == StartRecordingType.SelectedSources && SelectedCustomResponse != null)
                {
                    await this.ShowSelectRecordingSourcesWindow(false);
                }
            }
        }

        /// <summary>
        /// Runs one at a time under the semaphore. Reselecting the response already loaded returns
        /// at once. If the open editor reports invalid settings, the selection goes back to the
        /// item just removed and nothing else changes. Otherwise the previous editor flushes its
        /// edits, and the editors are refilled from the new response. Its settings view model is
        /// then chosen and initialized, and the command-state properties are notified.
        /// </summary>
        private async Task ExecuteSelectedResponseChangedCommand(SelectionChangedEventArgs e)
        {
            await _selectedResponseChangedSemaphore.WaitAsync();
            try
            {
                _loadingSelectedResponse = true;

                // if we reselected the one we haven't changed do nothing
                if (SelectedResponse == _loadedResponse)
                {
                    return;
                }
                // if the settings of the current response are invalid, revert the selection
                if (!SelectedResponseViewModel.AreSettingsValid())
                {
                    // Setting SelectedResponse raises another selection change. That handler waits
                    // on the semaphore and returns at the first check when the restored item is
                    // the response last loaded.
                    SelectedResponse = e.RemovedItems.OfType<IRuleResponse>().FirstOrDefault();
                    return;
                }

                // Cleared first, so a response without a monitor or data source does not keep
                // showing the previous response's choices.
                SelectedMonitor = null;
                SelectedDataSource = null;

                // SelectedResponseViewModel is still the previous response's editor here, so this
                // writes pending edits into the response being left.
                SelectedResponseViewModel.FinalizeChangesToResponse();

                SelectedCategoryType = SelectedResponse?.CategoryType ?? CategoryType.None;

                UpdateSelectedDataSource();

                // Monitors are matched by their ID text; no match leaves SelectedMonitor null
                // after the reset above.
                if (!string.IsNullOrEmpty(SelectedCustomResponse?.MonitorID))
                {
                    SelectedMonitor = MonitorCollection.FirstOrDefault(mon => mon.MonitorId == SelectedCustomResponse.MonitorID);
                }
                // Clearing raises a Reset change, which SelectedRelaySources_OnCollectionChanged
                // ignores, so the new response's stored relay IDs survive. Each available item is
                // then marked from those IDs and passed to the relay select command.
                RelaySettingsViewModel.SelectedSources.Clear();
                foreach (var relayOutput in RelaySettingsViewModel.AvailableSources)
                {
                    relayOutput.IsSelected = SelectedCustomResponse?.SelectedRelaySources?.Any(sourceId => sourceId.Equals(relayOutput.Element.SourceID)) ?? false;
                    RelaySettingsViewModel.SelectSourceCommand.Execute(relayOutput);
                }

                // Recipients stored by username resolve to the matching known contact, and any
                // other entry becomes a free-form contact showing the stored text. The email
                // handler ignores the Reset from Clear, and each re-added contact's key is already
                // in the list, so the list being iterated is not changed.
                SelectedEmailCollection.Clear();
                SelectedCustomResponse?.EmailRecipientList.ForEach(recipient =>
                {
                    var availableEmail = AvailableEmailCollection.FirstOrDefault(item => item.Username == recipient);
                    SelectedEmailCollection.Add(availableEmail ?? new EmailModel {Email = recipient, Name = recipient});
                });

                // While _loadingSelectedResponse is set, the SMS handler ignores these clears and
                // adds entirely.
                SelectedSmsCollection.Clear();
                SelectedCustomResponse?.SmsRecipientList.ForEach(recipient =>
                {
                    var availableSms = AvailableSmsCollection.FirstOrDefault(item => item.Username == recipient);
                    SelectedSmsCollection.Add(availableSms ?? new SmsModel { Number = recipient, Name = recipient });
                });
                this._loadedResponse = SelectedResponse;
                // With no response, the lookup uses typeof(int), which is never registered. Any
                // type without an entry, including that one, falls back to this class.
                this._responseTypeToViewModel.TryGetValue(SelectedResponse?.GetType() ?? typeof(int), out var newViewModel);
                SelectedResponseViewModel = newViewModel ?? this;
                // A dedicated editor receives the response to edit here; this class's own
                // Initialize does nothing.
                await SelectedResponseViewModel.Initialize(SelectedResponse);

                this.NotifyPropertyChanged(nameof(this.IsSelectedRecordingSources));
                this.NotifyPropertyChanged(nameof(this.CanDuplicateResponse));
                this.NotifyPropertyChanged(nameof(this.CanAddResponse));
                this.NotifyPropertyChanged(nameof(this.CanDeleteResponse));
                this.NotifyPropertyChanged(nameof(this.CanConvertToScript));
                this.NotifyPropertyChanged(nameof(this.CanEditCategory));
            }
            finally
            {
                // The flag is cleared and the semaphore released on every path, including the
                // early returns. Then the command's CanExecute is re-queried.
                _loadingSelectedResponse = false;
                _selectedResponseChangedSemaphore.Release();
                this.SelectedResponseChangedCommand.RaiseCanExecuteChanged();
            }
        }

        private bool FilterRelayOutputs(SelectionItem<ISourceTag> relayOutput)
        {
            DrareDorRelayOutputModel ro = relayOutput.Element as DrareDorRelayOutputModel;
            var deviceFilter = this.RelaySettingsViewModel.FilterRelayOutputModel;
            var filterText = this.RelaySettingsViewModel?.FilterRelayOutputModel.FilterText ?? string.Empty;

            // Keeps a relay output only when all of these hold: it is a relay output model, and
            // the relay view model has a device filter. The filter's device type must be Unknown
            // or equal the output's host device type. The filter text must be blank or matched by
            // the output's own text check.
            return ro != null &&
                   deviceFilter != null &&
                   (deviceFilter.DeviceType == Dranetia.Phoenix.Common.Model.DeviceType.Unknown ||
                    (ro.HostDeviceType == deviceFilter.DeviceType)) &&
                   (string.IsNullOrWhiteSpace(filterText) ||
                    filterText.Trim().Length == 0 ||
                    ro.IsFilterByText(filterText));
        }

        private void ExecuteStopRecordingTriggerTypeChangedCommand(SelectionChangedEventArgs e)
        {
            // Runs the event picker only when the stop trigger type has just become
            // SpecifiedTrigger on a custom script response that has no stop trigger yet. Any other
            // change, or a response that already has a stop trigger, returns without a dialog.
            if (this.SelectedCustomResponse == null ||
                this.SelectedCustomResponse.StopRecordingTriggerType != StopRecordingTriggerType.SpecifiedTrigger ||
                this.SelectedCustomResponse.StopRecordingTriggerModel != null)
            {
                return;
            }

            // Used to undo the change when a dialog is cancelled. It is the item just removed, or
            // TriggeringEvent when nothing was removed.
            var previousValue = StopRecordingTriggerType.TriggeringEvent;
            if (e.RemovedItems.Count > 0)
            {
                previousValue = (StopRecordingTriggerType)e.RemovedItems[0];
            }

            // The model starts open to any source and is attached to the response only after the
            // dialogs succeed, so a cancelled pick leaves StopRecordingTriggerModel null.
            var model = new RuleTriggerModel
            {
                SourceType = EventSourceType.AnySource
            };
            var success = this._windowMgr.ShowTriggerSelectionWindow(string.Empty, model, PhoenixStrings.SelectAnEventDialogTitle);

            if (!success)
            {
                this.SelectedCustomResponse.StopRecordingTriggerType = previousValue;
                return;
            }

            if (model.SourceDeviceId.HasValue())
            {
                // Situation types containing a [UIDevice] tag do not have Resource Refs, and therefore we finalize selection
                this.SelectedCustomResponse.StopRecordingTriggerModel = model;
                return;
            }

            // A picked event without a source device also needs its sources chosen. If this dialog
            // is cancelled too, the trigger type reverts below.
            var sourceSelectionSuccess = this._windowMgr.ShowEventSourceSelectionWindows(string.Empty, model, true, dialogTitle: PhoenixStrings.SelectEventSourcesDialogTitle);
            if (sourceSelectionSuccess)
            {
                this.SelectedCustomResponse.StopRecordingTriggerModel = model;
                return;
            }

            this.SelectedCustomResponse.StopRecordingTriggerType = previousValue;
        }

        private bool CanExecuteSelectStopRecordingSourceCommand()
        {
            // Choosing stop sources requires a stop trigger whose situation type has already been
            // chosen.
            return !string.IsNullOrWhiteSpace(this.SelectedCustomResponse?.StopRecordingTriggerModel?.SituationType);
        }

        private void ExecuteSelectStopRecordingSourceCommand()
        {
            var trigger = this.SelectedCustomResponse?.StopRecordingTriggerModel;
            if (trigger is null)
            {
                return;
            }

            // The trigger is passed to the source dialog directly. When the trigger has no
            // resource reference after a confirmed dialog, the response property is not
            // reassigned.
            if (this._windowMgr.ShowEventSourceSelectionWindows(string.Empty, trigger, false, dialogTitle:PhoenixStrings.SelectEventSourcesDialogTitle))
            {
                var selectedResourceRef = trigger.ResourceRefs.FirstOrDefault();
                if (selectedResourceRef is null)
                {
                    return;
                }

                // Assigns a copy built from the edited trigger, so the response property receives
                // a new reference rather than the instance the dialog worked on.
                SelectedCustomResponse.StopRecordingTriggerModel = new RuleTriggerModel(trigger);
            }
        }

        private void ExecuteSelectStopRecordingSituationCommand()
        {
            if (SelectedCustomResponse == null)
            {
                return;
            }

            // Creates an any-source stop trigger when none exists. It stays on the response even
            // if the event picker below is cancelled.
            if (SelectedCustomResponse.StopRecordingTriggerModel is null)
            {
                SelectedCustomResponse.StopRecordingTriggerModel = new RuleTriggerModel
                {
                    SourceType = EventSourceType.AnySource
                };
            }

            var success = this._windowMgr.ShowTriggerSelectionWindow(string.Empty, SelectedCustomResponse.StopRecordingTriggerModel, PhoenixStrings.SelectAnEventDialogTitle);

            if (success)
            {
                // On success the property is reassigned with a copy, so it holds a new reference.
                SelectedCustomResponse.StopRecordingTriggerModel = new RuleTriggerModel(SelectedCustomResponse.StopRecordingTriggerModel);
            }
        }

        /// <summary>
        /// Loads the available, corresponding RelayOutput source to the selected <see cref="RelayTargetType"/>.
        /// </summary>
        private ObservableCollection<SelectionItem<ISourceTag>> LoadAvailableRelayOutputs()
        {
            var availableRelaySources = new ObservableCollection<SelectionItem<ISourceTag>>();

            try
            {
                // IsLoadingSources stays set while the items are built and is cleared in finally,
                // even after an error.
                this.RelaySettingsViewModel.IsLoadingSources = true;
                foreach (DrareDorRelayOutputModel relayOutput in RelayOutputCollection)
                {
                    var selectionItem = new SelectionItem<ISourceTag>(relayOutput);

                    // An item is pre-marked selected when the current custom script response
                    // already lists its source ID; with no such response, nothing is marked. After
                    // an error, the items built so far are returned.
                    selectionItem.IsSelected = SelectedCustomResponse?.SelectedRelaySources?.Any(sourceId => sourceId.Equals(relayOutput.SourceID)) ?? false;

                    availableRelaySources.Add(selectionItem);
                }
            }
            catch (Exception e)
            {
                Log.DebugException("Error occurred while getting RelayOutputs", e);
            }
            finally
            {
                this.RelaySettingsViewModel.IsLoadingSources = false;
            }

            return availableRelaySources;
        }

        private bool MonitorFilterPredicate(object arg)
        {
            // Same rule as the data source filter, applied to the monitor's NameWithSuffix:
            // non-monitor items are rejected and an empty filter accepts everything.
            if (!(arg is DestinationMonitorModel monitor))
            {
                return false;
            }

            if (string.IsNullOrEmpty(MonitorFilterText))
            {
                return true;
            }

            string lowerFilterText = MonitorFilterText.ToLower();

            if (monitor.NameWithSuffix.ToLower().Contains(lowerFilterText))
            {
                return true;
            }

            return false;
        }

        public void SelectedEmailCollection_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Mirrors the email editor into the selected custom script response's recipient list.
            // The key is the contact's username when it has one, and its address otherwise. Only
            // the first item of an Add or Remove is read, and invalid contacts are never added.
            // Reset, Move and Replace changes are ignored.
            if (SelectedCustomResponse?.EmailRecipientList == null)
            {
                return;
            }

            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                if (notifyCollectionChangedEventArgs.NewItems[0] is EmailModel email)
                {
                    if (!SelectedCustomResponse.EmailRecipientList.Contains(email.Username ?? email.Email) && email.IsValid)
                    {
                        SelectedCustomResponse.EmailRecipientList.Add(email.Username ?? email.Email);
                    }
                }
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                if (notifyCollectionChangedEventArgs.OldItems[0] is EmailModel email)
                {
                    if (SelectedCustomResponse.EmailRecipientList.Contains(email.Username ?? email.Email))
                    {
                        SelectedCustomResponse.EmailRecipientList.Remove(email.Username ?? email.Email);
                    }
                }
            }
        }

        public void SelectedSmsCollection_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Mirrors SMS contacts the same way as the email handler, keyed by username or number.
            // The difference is that nothing is written while the selection-changed handler is
            // loading a response.
            if (SelectedCustomResponse?.SmsRecipientList == null || _loadingSelectedResponse)
            {
                return;
            }

            if (args.Action == NotifyCollectionChangedAction.Add)
            {
                if (args.NewItems[0] is SmsModel sms)
                {
                    if (!SelectedCustomResponse.SmsRecipientList.Contains(sms.Username ?? sms.Number) && sms.IsValid)
                    {
                        SelectedCustomResponse.SmsRecipientList.Add(sms.Username ?? sms.Number);
                    }
                }
            }
            else if (args.Action == NotifyCollectionChangedAction.Remove)
            {
                if (args.OldItems[0] is SmsModel sms)
                {
                    if (SelectedCustomResponse.SmsRecipientList.Contains(sms.Username ?? sms.Number))
                    {
                        SelectedCustomResponse.SmsRecipientList.Remove(sms.Username ?? sms.Number);
                    }
                }
            }
        }

        public void SelectedRelaySources_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Mirrors the relay view model's SelectedSources into the response's
            // SelectedRelaySources by source ID, skipping IDs already present. As in the recipient
            // handlers, only the first added or removed item is read and a Reset is ignored.
            if (SelectedCustomResponse?.SelectedRelaySources == null)
            {
                return;
            }

            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                if (!SelectedCustomResponse.SelectedRelaySources.Contains((notifyCollectionChangedEventArgs.NewItems[0] as ISourceTag)?.SourceID))
                {
                    SelectedCustomResponse.SelectedRelaySources.Add((notifyCollectionChangedEventArgs.NewItems[0] as ISourceTag)?.SourceID);
                }
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                if (SelectedCustomResponse.SelectedRelaySources.Contains((notifyCollectionChangedEventArgs.OldItems[0] as ISourceTag)?.SourceID))
                {
                    SelectedCustomResponse.SelectedRelaySources.Remove((notifyCollectionChangedEventArgs.OldItems[0] as ISourceTag)?.SourceID);
                }
            }
        }

        private void SetResponseType(IRuleResponse response, RuleResponseType responseType)
        {
            // Picks the lowest display number not yet used by a response of the target type. With
            // Bookmark responses numbered 0 and 1 the loop stops at 2; with only 1 it picks 0. The
            // type itself is written only on custom script models; other responses keep their own
            // type and just get the number.
            int suffix = 0;
            while (ResponseCollection.Any(resp => resp.ResponseType == responseType && resp.DisplayNumber == suffix))
            {
                suffix++;
            }

            if (response is RuleResponseCustomScriptModel customResponse)
            {
                customResponse.ResponseType = responseType;
            }
            response.DisplayNumber = suffix;
        }

        private void OnSelectedRuleChanged()
        {
            // Runs only when SelectedRule actually changes. A null rule turns the
            // next-opposite-event option off.
            this.EnableNextOppositeEventSelection = this.SelectedRule?.IsNextOppositeEventEnabled() ?? false;
        }

        /// <summary>
        /// Populates the SelectedDataSource based on the selected response's dataSourceId.
        /// </summary>
        private void UpdateSelectedDataSource()
        {
            var dataSourceId = this.SelectedCustomResponse?.DataSourceID;
            // Leaves SelectedDataSource untouched when the response has no data source ID. It
            // becomes null when the ID is not among the loaded data sources, for example while
            // they are still loading.
            if (!string.IsNullOrEmpty(dataSourceId))
            {
                this.SelectedDataSource = this.DrareDorDataSourceModels.FirstOrDefault(
                    ds => ds.DataSourceID == dataSourceId);
            }
        }

        /// <summary>
        /// Finalize for loading data source, run at the end of each load. The completion source is set by the first load only: a
        /// window loaded again refills the same collection, which the completed task already holds
        /// </summary>
        private void FinalizeDataSourceLoading()
        {
            // TrySetResult succeeds only once, so a later load cannot replace the completed task's
            // result.
            this._dataSourceLoadingCompletionSource.TrySetResult(this.DrareDorDataSourceModels);
            this.NotifyPropertyChanged(nameof(this.SelectedResponse));
            this.NotifyPropertyChanged(nameof(this.IsSelectedRecordingSources));
            // Re-resolves the selected response's data source now that the collection is filled,
            // since a response selected earlier may have found no match.
            this.UpdateSelectedDataSource();
            this.IsLoadingDataSources = false;
        }

        #endregion Private Methods
        #region IResponseSettingsViewModel

        /// <summary>
        /// Responses without a dedicated editor are edited through this class's own properties and
        /// handlers, which write into the response as changes happen. So there is nothing to load
        /// here and nothing to flush below.
        /// </summary>
        Task IResponseSettingsViewModel.Initialize(IRuleResponse response)
        {
            return Task.CompletedTask;
        }

        void IResponseSettingsViewModel.FinalizeChangesToResponse()
        {
            return;
        }

        bool IResponseSettingsViewModel.AreSettingsValid()
        {
            // Always valid, so when this class is the editor, the save check and the selection
            // revert depend only on the other responses.
            return true;
        }

        #endregion
    }
}
