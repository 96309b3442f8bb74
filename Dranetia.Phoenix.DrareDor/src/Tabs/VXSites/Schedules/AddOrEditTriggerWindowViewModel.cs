/*
 * Backs a dialog that either adds a recording trigger to a schedule or edits one of its existing
 * triggers. The constructor wires the commands, the two option lists and the property-change
 * handlers. ExecuteLoadedCommand must then run with the window, after IsEditMode, CurrentSchedule
 * and, for an edit, CurrentTrigger have been set. It disables options already used by the schedule
 * and sets the radio flags. Those flags drive the handlers in SetupObservers, which write Event
 * and Framerate into CurrentTrigger. Saving goes through the client service, records the outcome
 * in AddResult or UpdateResult, and then closes the window or shows an error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites.Schedules
{
    internal class AddOrEditTriggerWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly Services.WindowManager.IGlobalWindowManager _windowManager;
        private DrareDorScheduleModel _currentSchedule;
        private DrareDorScheduleTriggerModel _currentTrigger;
        /// <summary>
        /// Copy of the trigger as it was when the dialog loaded in edit mode;
        /// CanExecuteAddUpdateCommand compares CurrentTrigger with it to decide whether there is
        /// anything to update.
        /// </summary>
        private DrareDorScheduleTriggerModel _originalTrigger;
        private RadioOption _selectedOption;
        /// <summary>
        /// Calls the handlers registered in SetupObservers when properties of this instance change.
        /// </summary>
        private PropertyObserver<AddOrEditTriggerWindowViewModel> _observer;
        private ICloseable _window;

        private bool _isEditMode = false;
        private bool _isContinuousRecording = false;
        private bool _isFullFramerate = false;
        private bool _isReducedFramerate = false;
        private bool _isContinuousRecordingEnabled = false;
        private bool _isFullFramerateEnabled = false;
        private bool _isReducedFramerateEnabled = false;
        private bool _isEventRecording = false;
        private bool _isEventRecordingEnabled = false;
        private bool _isStoppingOnTimeout = false;
        private bool _isStoppingAfterEvent = false;
        /// <summary>
        /// These two OnLoad flags keep the stop option the edited trigger loaded with, so a change
        /// of stop option alone counts as an edit.
        /// </summary>
        private bool _isStoppingOnTimeoutOnLoad = false;
        private bool _isStoppingAfterEventOnLoad = false;
        private bool _isSaving = false;

        public RelayCommand<ICloseable> LoadedCommand { get; private set; }
        public RelayCommand AddAndContinueCommand { get; private set; }
        public RelayCommand AddUpdateCommand { get; private set; }
        public RelayCommand<RadioOption> EventSelectedCommand { get; private set; }
        /// <summary>
        /// AddResult and UpdateResult are written only by SetReturnCodes, and only the one that
        /// matches the current mode.
        /// </summary>
        public AddTriggerResponseType AddResult { get; private set; }
        public UpdateTriggerResponseType UpdateResult { get; private set; }

        public ObservableCollection<RadioOption> EventOptions { get; private set; }
        public ObservableCollection<RadioOption> AnalyticOptions { get; private set; }

        public AddOrEditTriggerWindowViewModel(ISerenityClientService serClient,
                                                Services.WindowManager.IGlobalWindowManager windowManager)
        {
            _serClient = serClient;
            _windowManager = windowManager;
            
            _observer = new PropertyObserver<AddOrEditTriggerWindowViewModel>(this);
            LoadedCommand = new RelayCommand<ICloseable>(ExecuteLoadedCommand);
            AddUpdateCommand = new RelayCommand(ExecuteAddUpdateCommand, CanExecuteAddUpdateCommand);
            AddAndContinueCommand = new RelayCommand(ExecuteAddAndContinueCommand, CanExecuteAddAndContinueCommand);

            EventSelectedCommand = new RelayCommand<RadioOption>(ExecuteEventSelectedCommand);
            EventOptions = RadioOption.GetAssociatedEventOptions();
            AnalyticOptions = RadioOption.GetSarixAnalyticOptions();

            // These run before SetupObservers registers handlers, so setting SelectedOption here
            // does not yet copy its value into CurrentTrigger.Event; First throws if EventOptions
            // is empty.
            CurrentTrigger = new DrareDorScheduleTriggerModel();
            SelectedOption = EventOptions.First();

            SetupObservers();

            // Everything starts enabled; LoadNewTrigger or LoadCurrentTrigger narrows these once
            // the schedule's triggers are known.
            IsReducedFrameRateEnabled = true;
            IsContinuousRecordingEnabled = true;
            IsFullFrameRateEnabled = true;
            IsEventRecordingEnabled = true;
        }

        public DrareDorScheduleModel CurrentSchedule
        {
            get { return _currentSchedule; }
            set { Set(ref _currentSchedule, value); }
        }

        public DrareDorScheduleTriggerModel CurrentTrigger
        {
            get { return _currentTrigger; }
            set { Set(ref _currentTrigger, value); }
        }

        public DrareDorScheduleTriggerModel OriginalTrigger
        {
            get { return _originalTrigger; }
            set { Set(ref _originalTrigger, value); }
        }

        public RadioOption SelectedOption
        {
            get { return _selectedOption; }
            set { Set(ref _selectedOption, value); }
        }

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set { Set(ref _isEditMode, value); }
        }

        public bool IsContinuousRecording
        {
            get { return _isContinuousRecording; }
            set { Set(ref _isContinuousRecording, value); }
        }

        public bool IsFullFrameRate
        {
            get { return _isFullFramerate; }
            set { Set(ref _isFullFramerate, value); }
        }

        public bool IsReducedFramerate
        {
            get { return _isReducedFramerate; }
            set { Set(ref _isReducedFramerate, value); }
        }

        public bool IsContinuousRecordingEnabled
        {
            get { return _isContinuousRecordingEnabled; }
            set { Set(ref _isContinuousRecordingEnabled, value); }
        }

        public bool IsFullFrameRateEnabled
        {
            get { return _isFullFramerateEnabled; }
            set { Set(ref _isFullFramerateEnabled, value); }
        }

        public bool IsReducedFrameRateEnabled
        {
            get { return _isReducedFramerateEnabled; }
            set { Set(ref _isReducedFramerateEnabled, value); }
        }

        public bool IsEventRecordingEnabled
        {
            get { return _isEventRecordingEnabled; }
            set { Set(ref _isEventRecordingEnabled, value); }
        }

        public bool IsEventRecording
        {
            get { return _isEventRecording; }
            set { Set(ref _isEventRecording, value); }
        }

        public bool IsStoppingOnTimeout
        {
            get { return _isStoppingOnTimeout; }
            set { Set(ref _isStoppingOnTimeout, value); }
        }

        public bool IsStoppingOnTimeoutOnLoad
        {
            get { return _isStoppingOnTimeoutOnLoad; }
            set { Set(ref _isStoppingOnTimeoutOnLoad, value); }
        }

        public bool IsStoppingAfterEvent
        {
            get { return _isStoppingAfterEvent; }
            set { Set(ref _isStoppingAfterEvent, value); }
        }

        public bool IsStoppingAfterEventOnLoad
        {
            get { return _isStoppingAfterEventOnLoad; }
            set { Set(ref _isStoppingAfterEventOnLoad, value); }
        }

        public bool IsSaving
        {
            get { return _isSaving; }
            set { Set(ref _isSaving, value); }
        }

        /// <summary>
        /// Awaited after each successful add-and-continue, before the form is reset for the next
        /// trigger.
        /// </summary>
        public Func<Task> AddTriggerAction { get; set; }

        /// <summary>
        /// Each handler acts only when its flag becomes true, so clearing a flag leaves
        /// CurrentTrigger unchanged.
        /// </summary>
        private void SetupObservers()
        {
            // In add mode the first enabled option is chosen. Event recording then always forces
            // full framerate, even if a reduced flag was set before.
            _observer.RegisterHandler(vm => vm.IsEventRecording, vm =>
            {
                if (vm.IsEventRecording)
                {
                    if (!IsEditMode)
                    {
                        SetDefaultEventOption();
                    }
                    CurrentTrigger.Event = SelectedOption.Value;
                    CurrentTrigger.Framerate = RecordFramerate.FULL_FRAMERATE;
                }
            });

            // Switching to continuous clears Event. In edit mode it restores the loaded framerate,
            // or full framerate when there is no snapshot.
            _observer.RegisterHandler(vm => vm.IsContinuousRecording, vm =>
            {
                if (vm.IsContinuousRecording)
                {
                    if(IsEditMode)
                    {
                        CurrentTrigger.Framerate = OriginalTrigger?.Framerate ?? RecordFramerate.FULL_FRAMERATE;
                    }
                    CurrentTrigger.Event = null;
                }
            });

            _observer.RegisterHandler(vm => vm.IsFullFrameRate, vm =>
            {
                if (vm.IsFullFrameRate)
                {
                    CurrentTrigger.Framerate = RecordFramerate.FULL_FRAMERATE;
                }
            });

            _observer.RegisterHandler(vm => vm.IsReducedFramerate, vm =>
            {
                if (vm.IsReducedFramerate)
                {
                    CurrentTrigger.Framerate = RecordFramerate.REDUCED_FRAMERATE;
                }
            });

            // Copies the chosen option into Event whatever recording mode is selected.
            _observer.RegisterHandler(vm => vm.SelectedOption, vm =>
            {
                CurrentTrigger.Event = SelectedOption.Value;
            });

            // Re-queries both commands so the buttons disable while a save is in flight and
            // re-enable afterwards.
            _observer.RegisterHandler(vm => vm.IsSaving, vm =>
            {
                AddUpdateCommand.RaiseCanExecuteChanged();
                AddAndContinueCommand.RaiseCanExecuteChanged();
            });
        }

        private void ExecuteEventSelectedCommand(RadioOption selectedOption)
        {
            SelectedOption = selectedOption;
        }

        /// <summary>
        /// Prefers the first enabled event option, then the first enabled analytic option. If
        /// neither list has one, the previous SelectedOption stays and is still marked checked.
        /// </summary>
        private void SetDefaultEventOption()
        {
            var option = EventOptions.Where(o => o.IsEnabled).FirstOrDefault();
            if (option != null)
            {
                SelectedOption = option;
            }
            else
            {
                option = AnalyticOptions.Where(o => o.IsEnabled).FirstOrDefault();
                if (option != null)
                {
                    SelectedOption = option;
                }
            }

            if (SelectedOption != null)
            {
                SelectedOption.IsChecked = true;
            }
        }

        /// <summary>
        /// In add mode this defers to CanAddNewTrigger. In edit mode it is enabled only when
        /// something differs from the loaded snapshot. Switching between continuous and event
        /// recording (one Event blank, the other not) falls through to true.
        /// </summary>
        private bool CanExecuteAddUpdateCommand()
        {
            if (IsEditMode)
            {
                if (!IsSaving)
                {
                    if (string.IsNullOrWhiteSpace(OriginalTrigger?.Event)
                       && string.IsNullOrWhiteSpace(CurrentTrigger?.Event))
                    {
                        // Both triggers are continuous, so only framerate can differ; for example,
                        // loaded at full and now reduced gives true.
                        return OriginalTrigger.Framerate != CurrentTrigger.Framerate;
                    }

                    if (!string.IsNullOrWhiteSpace(OriginalTrigger?.Event)
                       && !string.IsNullOrWhiteSpace(CurrentTrigger?.Event))
                    {
                        // Both triggers are event triggers. Missing timeout and pre/post values
                        // count as 0, and a change of stop option counts as an edit.
                        return (CurrentTrigger?.Timeout ?? 0) != (OriginalTrigger?.Timeout ?? 0) ||
                                !OriginalTrigger.Event.Equals(CurrentTrigger?.Event) ||
                                (CurrentTrigger?.PostTrigger ?? 0) != (OriginalTrigger?.PostTrigger ?? 0) ||
                                (CurrentTrigger?.PreTrigger ?? 0) != (OriginalTrigger?.PreTrigger ?? 0) ||
                                IsStoppingAfterEvent != IsStoppingAfterEventOnLoad ||
                                IsStoppingOnTimeoutOnLoad != IsStoppingOnTimeout;
                    }
                    return true;
                }

                return false;
            }
            else
            {
                return CanAddNewTrigger();
            }

        }

        /// <summary>
        /// Adding is possible while not saving, if continuous recording is still allowed or at
        /// least one event or analytic option remains enabled.
        /// </summary>
        private bool CanAddNewTrigger()
        {
            if (!IsSaving)
            {
                if (IsContinuousRecordingEnabled)
                {
                    return true;
                }

                return AnalyticOptions.Concat(EventOptions).Where(option => option.IsEnabled).Any();
            }

            return false;
        }

        private bool CanExecuteAddAndContinueCommand()
        {
            return CanAddNewTrigger();
        }

        /// <summary>
        /// IsSaving brackets the await so both commands stay disabled until the service answers.
        /// </summary>
        private async void ExecuteAddUpdateCommand()
        {
            IsSaving = true;

            bool success = false;
            if (IsEditMode)
            {
                success = await UpdateTrigger();
            }
            else
            {
                success = await AddTrigger();
            }

            IsSaving = false;
            SetReturnCodes(success);

            if (success)
            {
                // _window is only assigned in ExecuteLoadedCommand, which must have run first.
                _window.Close();
            }
            else
            {
                _windowManager.ShowErrorDialog(DrareDorStrings.FailedDialogTitle, DrareDorStrings.ErrorAttemptingToSaveMsg);
            }

        }

        /// <summary>
        /// The two stop modes are exclusive: stopping on timeout zeroes PostTrigger, and stopping
        /// after the event zeroes Timeout. Because LoadCurrentTrigger picks the mode from Timeout
        /// &gt; 0, a trigger saved with stop-after-event reloads in that mode.
        /// </summary>
        private async Task<bool> UpdateTrigger()
        {
            if (IsStoppingOnTimeout)
            {
                CurrentTrigger.PostTrigger = 0;
            }

            if (IsStoppingAfterEvent)
            {
                CurrentTrigger.Timeout = 0;
            }

            return await _serClient.UpdateScheduleTrigger(CurrentSchedule, CurrentTrigger);
        }

        private async void ExecuteAddAndContinueCommand()
        {
            // The limit is checked against the count before saving. With 15 triggers the add goes
            // ahead; at 16 only the warning is shown and nothing is saved.
            var count = CurrentSchedule?.Triggers?.Count ?? 0;
            if (count >= 16)
            {
                var maxTriggerWarningWindowViewModel
                        = new ConfirmationDialogViewModel(DrareDorStrings.AddTriggerMaximumErrorWindowTitle,
                                                          string.Format(DrareDorStrings.AddTriggerMaximumErrorWindowMessage));
                _windowManager.ShowConfirmationDialog(maxTriggerWarningWindowViewModel);
                return;
            }

            IsSaving = true;
            bool success = await AddTrigger();
            IsSaving = false;
            SetReturnCodes(success);

            if (success)
            {
                await AddTriggerAction?.Invoke();
                // Starts a fresh trigger and re-runs LoadNewTrigger, which disables the options
                // the schedule's triggers use. If nothing addable remains, the dialog closes.
                ResetNewTrigger();
                if (!CanAddNewTrigger())
                {
                    _window.Close();
                }
            }
            else
            {
                _windowManager.ShowErrorDialog(DrareDorStrings.FailedDialogTitle,
                    DrareDorStrings.ErrorAttemptingToSaveMsg);
            }
        }

        private void SetReturnCodes(bool success)
        {
            if (success)
            {
                if (IsEditMode)
                {
                    UpdateResult = UpdateTriggerResponseType.UPDATED;
                }
                else
                {
                    AddResult = AddTriggerResponseType.ADDED;
                }
            }
            else
            {
                if (IsEditMode)
                {
                    UpdateResult = UpdateTriggerResponseType.FAILED;
                }
                else
                {
                    AddResult = AddTriggerResponseType.FAILED;
                }
            }
        }

        private async Task<bool> AddTrigger()
        {
            return await _serClient.AddScheduleTrigger(CurrentSchedule, CurrentTrigger);
        }

        /// <summary>
        /// Stores the window so the save paths can close it.
        /// </summary>
        private void ExecuteLoadedCommand(ICloseable window)
        {
            _window = window;

            if (IsEditMode)
            {
                if (CurrentTrigger != null)
                {
                    // The snapshot is taken before LoadCurrentTrigger because setting the radio
                    // flags runs handlers that change CurrentTrigger; for example,
                    // IsEventRecording forces full framerate.
                    OriginalTrigger = new DrareDorScheduleTriggerModel(CurrentTrigger);
                }
                LoadCurrentTrigger();
            }
            else
            {
                LoadNewTrigger();
            }
        }

        private void ResetNewTrigger()
        {
            CurrentTrigger = new DrareDorScheduleTriggerModel();
            LoadNewTrigger();
        }

        /// <summary>
        /// Disables every option whose value matches the event of an existing trigger. A schedule
        /// that already has a continuous trigger (null Event) cannot get another, so continuous is
        /// disabled and event recording is chosen. Example: triggers using event A and a continuous
        /// one leave A disabled, continuous disabled, and the first other enabled option selected.
        /// </summary>
        private void LoadNewTrigger()
        {
            var triggers = CurrentSchedule?.Triggers ?? new List<ScheduleTriggerModel>();
            var options = new List<RadioOption>() as IEnumerable<RadioOption>;
            options = options.Concat(EventOptions).Concat(AnalyticOptions);

            foreach (var trigger in triggers)
            {
                var option = options.Where(o => o.Value == (trigger?.Event ?? string.Empty)).FirstOrDefault();
                if (option != null)
                {
                    option.IsEnabled = false;
                }
            }

            // Event recording stays available only while some option is still unused.
            IsEventRecordingEnabled = options.Any(option => option.IsEnabled);

            if (triggers.Any(trigger => trigger.Event == null))
            {
                IsContinuousRecordingEnabled = false;
                IsEventRecording = true;
                IsContinuousRecording = false;
                SetDefaultEventOption();
            }
            else
            {
                IsContinuousRecording = true;
                IsFullFrameRate = true;
            }

            // New triggers default to stopping on timeout.
            IsStoppingOnTimeout = true;
        }

        /// <summary>
        /// Applies the same disabling as LoadNewTrigger, but leaves the edited trigger's own option
        /// enabled (matched by Id) so its selection stays valid.
        /// </summary>
        private void LoadCurrentTrigger()
        {
            var triggers = CurrentSchedule.Triggers;
            var options = new List<RadioOption>() as IEnumerable<RadioOption>;
            options = options.Concat(AnalyticOptions).Concat(EventOptions);

            if (CurrentTrigger.Event != null)
            {
                //We've already made a continuous recording, we can no longer make an event recording
                if (triggers.Any(trigger => trigger.Event == null))
                {
                    IsContinuousRecordingEnabled = false;
                }
            }

            foreach (var trigger in triggers)
            {
                var option = options.Where(opt => opt.Value == (trigger?.Event ?? string.Empty)).FirstOrDefault();
                if (option != null)
                {
                    //Do not disable the current event...we want to allow the user to change between the timeout and after event options
                    if (!trigger.Id.Equals(CurrentTrigger?.Id ?? string.Empty))
                    {
                        option.IsEnabled = false;
                    }
                }
            }

            // Only a continuous trigger being edited recomputes this, since switching it to event
            // recording needs a free option.
            if (string.IsNullOrWhiteSpace(CurrentTrigger?.Event ?? string.Empty))
            {
                IsEventRecordingEnabled = options.Any(option => option.IsEnabled);
            }

            //If this is an event recording
            //Figure out which radio option is selected
            var selectedOption = options.Where(o => o.Value == CurrentTrigger.Event).FirstOrDefault();
            if (selectedOption != null)
            {
                SelectedOption = selectedOption;
            }
            SelectedOption.IsChecked = true;

            // Read before IsEventRecording is set below, because that handler overwrites Framerate
            // with full. A reduced event trigger therefore gets reduced back only through this
            // saved value.
            var loadedFramerate = CurrentTrigger.Framerate;

            //If this is a continuous recording
            if (string.IsNullOrWhiteSpace(CurrentTrigger.Event))
            {
                IsContinuousRecording = true;
            }
            else
            {
                IsEventRecording = true;
            }

            //Set framerate
            if (loadedFramerate == RecordFramerate.FULL_FRAMERATE)
            {
                IsFullFrameRate = true;
            }
            else
            {
                IsReducedFramerate = true;
            }

            //Set timeout/after event radio selection
            if (CurrentTrigger.Timeout > 0)
            {
                IsStoppingOnTimeout = true;
                IsStoppingOnTimeoutOnLoad = IsStoppingOnTimeout;
            }
            else
            {
                IsStoppingAfterEvent = true;
                IsStoppingAfterEventOnLoad = IsStoppingAfterEvent;
            }
        }
    }
}
