/*
 * Lets the user edit log, severity, Windows event logging and display name for one or several
 * situation models, then writes them back through the client service. The constructor builds a
 * working Situation, either from the single selected model or as a placeholder that shows only the
 * values all selected models share. It also keeps a snapshot and a set of property names raised by
 * Situation; together these decide when Save can run and which fields are copied. Saving copies
 * the edits onto each selected model in turn and calls EditSituation for it, putting back that
 * model's prior values when the call fails. The window closes only when every call succeeded;
 * otherwise the error panel is shown.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    /// <inheritdoc />
    public class EditEventDetailsWindowViewModel : CommonViewModelBase
    {
        private readonly ISerenityClientService _serClient;
        private readonly IList<DrareDorSituationModel> _drareDorSituationModels;
        private readonly DrareDorSituationModel _originalModel;
        /// <summary>
        /// Collects names from Situation's PropertyChanged after the constructor subscribes; on a
        /// multi-selection only Log, Severity and WindowsEventLogging found here are copied to each
        /// model.
        /// </summary>
        private readonly HashSet<string> _editedProperties = new HashSet<string>();
        private bool _errorPanelVisibility;
        /// <summary>
        /// Set when the selected models disagree on Log, Severity or WindowsEventLogging, so Save
        /// stays enabled even though the placeholder itself is unchanged.
        /// </summary>
        private readonly bool _isMixedValueSelection;
        private bool _isGlobalWindowsEventLoggingEnabled;
        private bool _shouldShowWindowsEventLogging;
        private bool _useCustomDisplayName;

        /// <summary>
        /// Gets Save event details command.
        /// </summary>
        public RelayCommand<ICloseable> SaveEventDetailsCommand { get; private set; }

        /// <summary>
        /// Gets Situation Details.
        /// </summary>
        public DrareDorSituationModel Situation { get; private set; }

        /// <inheritdoc />
        public EditEventDetailsWindowViewModel(ISerenityClientService serClient, IList<DrareDorSituationModel> drareDorSituationModels)
        {
            _serClient = serClient;
            _drareDorSituationModels = drareDorSituationModels;

            if (HasMultipleSituations)
            {
                // Placeholder with empty identifiers and a label formatted with the count, e.g. 3
                // selected models give a label built from 3; its other fields start at the model's
                // constructor defaults.
                Situation = new DrareDorSituationModel(string.Empty, string.Format(PhoenixStrings.MultipleItemsSelectedLabel, _drareDorSituationModels.Count), string.Empty);

                if (_drareDorSituationModels != null && _drareDorSituationModels.Any())
                {
                    // Each of the three fields is compared against the first model: if all match,
                    // the placeholder takes that value, otherwise it keeps its default and the
                    // selection is marked mixed. For example, Log values true, true, false leave
                    // Log at its default and set the mixed flag.
                    bool first = _drareDorSituationModels.FirstOrDefault().Log;

                    if (_drareDorSituationModels.All(situation => situation.Log == first))
                    {
                        Situation.Log = first;
                    }
                    else
                    {
                        _isMixedValueSelection = true;
                    }

                    int severity = _drareDorSituationModels.FirstOrDefault().Severity;

                    if (_drareDorSituationModels.All(situation => situation.Severity == severity))
                    {
                        Situation.Severity = severity;
                    }
                    else
                    {
                        _isMixedValueSelection = true;
                    }

                    bool windowsEventLogging = _drareDorSituationModels.FirstOrDefault().WindowsEventLogging;

                    if (_drareDorSituationModels.All(situation => situation.WindowsEventLogging == windowsEventLogging))
                    {
                        Situation.WindowsEventLogging = windowsEventLogging;
                    }
                    else
                    {
                        _isMixedValueSelection = true;
                    }
                }
            }
            else
            {
                // Edits go to this new object, not to the selected model, until Save copies them
                // across.
                Situation = new DrareDorSituationModel(_drareDorSituationModels.First());
            }

            // Taken before the PropertyChanged subscription, so it holds the values as first
            // shown; Save's CanExecute compares Situation against it with Equals.
            _originalModel = new DrareDorSituationModel(Situation);
            // On a multi-selection, only the fields the user set are written to every event, even
            // when set back to the placeholder's shown value.
            Situation.PropertyChanged += (_, e) => _editedProperties.Add(e.PropertyName);

            // Custom names are only offered on a single selection whose event type supports them.
            IsCustomDisplayNameSupported = !HasMultipleSituations && Situation.EventType.IsCustomDisplayNameSupported();

            // Starts checked only when the name is non-blank and differs from the event type; a
            // name equal to the event type starts unchecked. Assigning false here also runs the
            // setter, which resets Situation.Name to the event type after the snapshot was taken.
            UseCustomDisplayName = IsCustomDisplayNameSupported &&
                !string.IsNullOrWhiteSpace(Situation.Name) &&
                !(Situation.EventType?.Equals(Situation.Name) ?? false);

            // Save is enabled for a mixed selection, or once Situation no longer equals the
            // snapshot.
            SaveEventDetailsCommand = new RelayCommand<ICloseable>(ExecuteSaveEventDetailsCommand,
                _ => _isMixedValueSelection || !Situation.Equals(_originalModel));
        }

        /// <summary>
        /// Determines if multiple situations have been passed in for population.
        /// </summary>
        public bool HasMultipleSituations => _drareDorSituationModels.Count > 1;

        /// <summary>
        /// Windows event logging on the logging configuration tab is on.
        /// </summary>
        public bool IsGlobalWindowsEventLoggingEnabled
        {
            get => _isGlobalWindowsEventLoggingEnabled;
            set => Set(ref _isGlobalWindowsEventLoggingEnabled, value);
        }

        /// <summary>
        /// Gets or sets whether or not to assign a custom display name.
        /// </summary>
        public bool UseCustomDisplayName
        {
            get => _useCustomDisplayName;
            set
            {
                Set(ref _useCustomDisplayName, value);

                // Turning the option off puts the event type back as the name; turning it on keeps
                // the current name for the user to edit. The reset runs on every assignment of
                // false, because the result of Set is not checked.
                if (!_useCustomDisplayName)
                {
                    Situation.Name = Situation.EventType;
                }
            }
        }

        /// <summary>
        /// Determines if customization of the display name is supported.
        /// </summary>
        public bool IsCustomDisplayNameSupported { get; }

        /// <summary>
        /// This member determines if the error panel is visible.
        /// </summary>
        public bool ErrorPanelVisibility
        {
            get => _errorPanelVisibility;
            set => Set(ref _errorPanelVisibility, value);
        }

        /// <summary>
        /// Windows event logging should only show if the class supports it.
        /// </summary>
        public bool ShouldShowWindowsEventLogging
        {
            get => _shouldShowWindowsEventLogging;
            set => Set(ref _shouldShowWindowsEventLogging, value);
        }

        /// <summary>
        /// Determines whether editing the status of an event is permitted
        /// </summary>
        public bool IsStatusReadOnly
        {
            get
            {
                switch (_drareDorSituationModels?.Count)
                {
                    case 1:
                        // only one selected, ask for it specifically
                        // if logging is readonly, breeze that in to MVVM so the ui can be aware of it (e.g., events on videowalls)
                        return _drareDorSituationModels.FirstOrDefault()?.IsLogWriteable == false;
                    default:
                        // multiple selected
                        // if any of the selected events have isLogWritable=false, then mark the ui as readonly
                        return _drareDorSituationModels.Any((s) => s != null && !s.IsLogWriteable);
                }
            }
        }

        /// <summary>
        /// Models are processed one after another, each awaited; exceptions are caught here because
        /// nothing awaits an async void method.
        /// </summary>
        private async void ExecuteSaveEventDetailsCommand(ICloseable window)
        {
            try
            {
                bool error = false;

                foreach (DrareDorSituationModel situation in _drareDorSituationModels)
                {
                    // Snapshot of this model before any field is overwritten, used to roll it back
                    // if the server rejects the edit.
                    DrareDorSituationModel originalsituation = new DrareDorSituationModel(situation);

                    // With custom names, the edited name is copied. Without them, a single
                    // selection gets its name reset to the event type when the original name
                    // differs from it, and names on a multi-selection are left alone.
                    if (IsCustomDisplayNameSupported)
                    {
                        situation.Name = Situation.Name;
                    }
                    else if (!HasMultipleSituations && _originalModel.Name.IsDifferent(Situation.EventType))
                    {
                        situation.Name = Situation.EventType;
                    }

                    // A single selection copies every field; a multi-selection copies only the
                    // fields the user changed.
                    if (!HasMultipleSituations || _editedProperties.Contains(nameof(Situation.Log)))
                    {
                        situation.Log = Situation.Log;
                    }

                    // Notify is derived, not edited: with Log on it is true if any of PopupBanner,
                    // AckNeeded or AudibleNotify is true, e.g. only AckNeeded set gives true; with
                    // Log off it is always false.
                    if (situation.Log)
                    {
                        situation.Notify = situation.PopupBanner || situation.AckNeeded || situation.AudibleNotify;
                    }
                    else
                    {
                        situation.Notify = false;
                    }

                    if (!HasMultipleSituations || _editedProperties.Contains(nameof(Situation.Severity)))
                    {
                        situation.Severity = Situation.Severity;
                    }
                    if (!HasMultipleSituations || _editedProperties.Contains(nameof(Situation.WindowsEventLogging)))
                    {
                        situation.WindowsEventLogging = Situation.WindowsEventLogging;
                    }

                    // A failed call does not stop the loop, so the remaining models are still
                    // sent.
                    bool isSuccess = await _serClient.EditSituation(situation);

                    if (!isSuccess)
                    {
                        // The rollback restores the fields this method may have changed, so the
                        // model again holds its values from before the save; the name is restored
                        // only on the custom-name path.
                        if (IsCustomDisplayNameSupported)
                        {
                            situation.Name = originalsituation.Name;
                        }
                        situation.Log = originalsituation.Log;
                        situation.Notify = originalsituation.Notify;
                        situation.Severity = originalsituation.Severity;
                        situation.WindowsEventLogging = originalsituation.WindowsEventLogging;
                    }

                    // Accumulates over all models, so a single failure shows the error panel.
                    error = error || !isSuccess;
                }

                if (error)
                {
                    // update the error panel
                    ErrorPanelVisibility = true;
                }
                else
                {
                    // Reached only when every model saved; a null window is tolerated.
                    window?.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop at the model that threw; the window neither closes
                // nor shows the error panel.
                Log.Error("Updating Situation Details failed", ex);
            }
        }
    }
}
