/*
 * Drives a tab mode that cycles data sources through the grid's cells. The view model holds an
 * editable SequenceTabModeModel and exposes commands to start, pause, edit, add and remove
 * sources. It is also the ICellSequencer host that the sequencer calls back into to load, reload,
 * close and inspect cells. The working model is a clone of the tab definition's model: edits go to
 * the clone and are copied back on save, while a fixed set of settings is pushed to the persisted
 * model by reflection as soon as it changes. Entering edit mode pauses playback and snapshots the
 * model; saving keeps the edits, cancelling restores the snapshot, and both resume playback if it
 * was running before. Reads of the parent tab's cell list in the host callbacks are taken under
 * _cellLock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using DataSourceModel = Dranetia.Phoenix.Common.Model.DataSourceModel;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Cell Sequencer View Model
    /// </summary>
    public class SequenceTabModeViewModel : TabModeViewModel, ICellSequencerHost
    {
        /// <summary>
        /// Choices offered for the model's ReplacementMethod setting, exposed to the view through
        /// ReplacementMethods.
        /// </summary>
        private static readonly List<ReplacementMethodType> REPLACEMENT_METHODS = new List<ReplacementMethodType>
            { ReplacementMethodType.FULL_GRID_AT_ONCE, ReplacementMethodType.ONE_AT_A_TIME };

        /// <summary>
        /// Choices offered for DwellTimeUnit, exposed through TimeUnits.
        /// </summary>
        private static readonly List<TimeUnit> TIME_UNITS = new List<TimeUnit>
            { TimeUnit.Seconds, TimeUnit.Minutes };

        /// <summary>
        /// Maps property names to the SequenceTabModeModel properties that OnTabModePropertyChanged
        /// writes straight into the persisted model without waiting for a save. It is filled once
        /// by the static constructor, and subclasses can supply a different map through
        /// AutoPersistProperties.
        /// </summary>
        protected static readonly Dictionary<string, PropertyInfo> SEQUENCE_AUTO_PERSIST_PROPERTIES;

        /// <summary>
        /// Allowed user actions that leave a running sequence playing;
        /// OnPerformingUserPlaybackAction pauses for every other allowed action.
        /// </summary>
        private static readonly ReadOnlyCollection<UserPlaybackAction> NON_AUTO_PAUSE_ACTIONS =
            new ReadOnlyCollection<UserPlaybackAction>(new List<UserPlaybackAction>
            {
                UserPlaybackAction.EscapeButtonPressed
            });

        /// <summary>
        /// Overridable so a subclass can widen the set of actions that do not pause playback.
        /// </summary>
        protected virtual IList<UserPlaybackAction> NonAutoPauseActions => NON_AUTO_PAUSE_ACTIONS;

        /// <summary>
        /// Actions that OnPerformingUserPlaybackAction rejects by returning false, before any
        /// pausing or disconnect handling happens.
        /// </summary>
        private static readonly ReadOnlyCollection<UserPlaybackAction> DISALLOWED_USER_ACTIONS =
            new ReadOnlyCollection<UserPlaybackAction>(new List<UserPlaybackAction>
            {
                UserPlaybackAction.AssigningCellDataSource,
                UserPlaybackAction.AssigningCellDataSourceViaBookmark,
                UserPlaybackAction.AssigningCellPlugin
            });

        /// <summary>
        /// When false, CanAddDataSource rejects a source whose ID is already in the list. The
        /// constructor sets it to true, so duplicates are accepted unless a subclass clears it.
        /// </summary>
        protected bool AllowDuplicateDataSourcesInSourceList;

        /// <summary>
        /// Registers the four settings that auto-persist: the dwell time, its unit, the replacement
        /// method and whether the side panel is expanded.
        /// </summary>
        static SequenceTabModeViewModel()
        {
            Type type = typeof(SequenceTabModeModel);
            SEQUENCE_AUTO_PERSIST_PROPERTIES = new Dictionary<string, PropertyInfo>();
            AddAutoPersistProperty(SEQUENCE_AUTO_PERSIST_PROPERTIES, type, nameof(SequenceTabModeModel.DwellTime));
            AddAutoPersistProperty(SEQUENCE_AUTO_PERSIST_PROPERTIES, type, nameof(SequenceTabModeModel.DwellTimeUnit));
            AddAutoPersistProperty(SEQUENCE_AUTO_PERSIST_PROPERTIES, type, nameof(SequenceTabModeModel.ReplacementMethod));
            AddAutoPersistProperty(SEQUENCE_AUTO_PERSIST_PROPERTIES, type, nameof(SequenceTabModeModel.IsSidePanelExpanded));
        }

        /// <summary>
        /// Looks the property up by name and keys it by the property's own name. Dictionary.Add
        /// throws on a repeated name, and a name with no matching property leaves prop null, which
        /// fails at prop.Name.
        /// </summary>
        protected static void AddAutoPersistProperty(Dictionary<string, PropertyInfo> dict, Type classType, string property)
        {
            var prop = classType.GetProperty(property);
            dict.Add(prop.Name, prop);
        }

        public RelayCommand<DataSourceArgs> DataSourcesDroppedCommand { get; private set; }
        public RelayCommand<object> DeleteDataSourcesCommand { get; private set; }

        public RelayCommand EnterEditModeCommand { get; private set; }
        public RelayCommand SaveEditModeCommand { get; private set; }
        public RelayCommand CancelEditModeCommand { get; private set; }

        public RelayCommand StartSequenceCommand { get; private set; }
        public RelayCommand PauseSequenceCommand { get; private set; }

        public RelayCommand<BeforeDropArgs> BeforeItemsRearrangedCommand { get; private set; }

        /// <summary>
        /// Guards reads of ParentTabViewModel.CellViewModels in the sequencer callbacks. Each
        /// method only holds it while choosing cells and releases it before awaiting, because C#
        /// does not allow await inside a lock block.
        /// </summary>
        protected object _cellLock = new object();

        public SequenceTabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory,
             SequenceTabModeModel tabMode, TabViewModel parentTabViewModel, ICellSequencer cellSequencer)
             : base(securityManager, schedulerFactory, tabMode, parentTabViewModel)
        {
            this.DataSourcesDroppedCommand = new RelayCommand<DataSourceArgs>(this.ExecuteDataSourcesDroppedCommand, this.CanExecuteDataSourcesDroppedCommand);
            this.DeleteDataSourcesCommand = new RelayCommand<object>(this.ExecuteDeleteDataSourcesCommand, this.CanExecuteDeleteDataSourcesCommand);

            this.EnterEditModeCommand = new RelayCommand(this.ExecuteEnterEditModeCommand, CanExecuteEditCommand);
            this.SaveEditModeCommand = new RelayCommand(this.ExecuteSaveEditModeCommand);
            this.CancelEditModeCommand = new RelayCommand(this.ExecuteCancelEditModeCommand);

            this.StartSequenceCommand = new RelayCommand(
                () => ExecuteStartSequenceCommandAsync(),
                this.CanExecuteStartSequenceCommand);

            this.PauseSequenceCommand = new RelayCommand(this.ExecutePauseSequenceCommand, this.CanExecutePauseSequenceCommand);

            this.BeforeItemsRearrangedCommand = new RelayCommand<BeforeDropArgs>(this.ExecuteBeforeItemsRearranged);

            // The sequencer gets this view model as its host and the current model.
            // OnTabModeChanged re-points it whenever TabMode is replaced.
            _cellSequencer = cellSequencer;
            _cellSequencer.Host = this;
            _cellSequencer.TabMode = this.TabMode as SequenceTabModeModel;

            // The parent tab is passed as the messenger token, so only maximize messages sent with
            // that tab as the token reach this view model.
            Messenger.Default.Register<CellMaximizedChangeMessage>(this, parentTabViewModel, ReceiveCellMaximizedChangeMessage);

            // No token here, so save messages from every tab arrive; ReceiveTabSavedMessage
            // filters them by tab.
            Messenger.Default.Register<TabSavedMessage>(this, ReceiveTabSavedMessage);

            AllowDuplicateDataSourcesInSourceList = true;
        }

        private void ReceiveTabSavedMessage(TabSavedMessage msg)
        {
            // After the parent tab saves, the current model is passed through SetTabMode again. If
            // the tab definition now holds the very object shown here, it is swapped for a fresh
            // clone, so the working copy and the persisted copy are separate objects again.
            if (msg.Tab==ParentTabViewModel)
            {
                SetTabMode(TabMode);
            }
        }

        public override TabModeModel TabMode
        {
            // Assignments are routed through SetTabMode so that the persisted object is never
            // edited directly.
            get => base.TabMode; internal set => SetTabMode(value);
        }

        private void SetTabMode(TabModeModel value)
        {
            var sequenceTabModeModel = value as SequenceTabModeModel;
            // Only the exact persisted instance is cloned; any other SequenceTabModeModel is used
            // as is. A value that is not a SequenceTabModeModel becomes null through the as cast.
            if (sequenceTabModeModel != null && sequenceTabModeModel == PersistedSequenceTabMode)
                sequenceTabModeModel = sequenceTabModeModel.Clone() as SequenceTabModeModel;
            base.TabMode = sequenceTabModeModel;
        }

        private void ExecuteBeforeItemsRearranged(BeforeDropArgs args)
        {
            // A rearrange outside edit mode first tries to enter edit mode automatically; if that
            // fails, the drop is cancelled.
            if (!HandleAutoEditMode())
                args.CancelDrop = true;   //cancelling here only prevents the visual rearrangement. Drop logic must still guard for this case.

        }

        private bool CanExecuteDeleteDataSourcesCommand(object arg)
        {
            // Delete is enabled only in edit mode; the IsEditMode setter raises CanExecuteChanged
            // so the button follows.
            return IsEditMode;
        }

        private bool CanExecuteDataSourcesDroppedCommand(DataSourceArgs arg)
        {
            return true;
        }

        private bool CanExecuteEditCommand()
        {
            return true;
        }

        protected virtual void ExecuteSaveEditModeCommand()
        {
            // Runs while edit mode is still on, so the parent's dirty flag reflects the edited
            // model before it is copied over.
            CheckIsDirty();

            // Leaving edit mode also matters for the restart below: CanExecuteStartSequenceCommand
            // returns false while IsEditMode is true.
            this.IsEditMode = false;       //not undoable

            // Copies the edited working model into the object held by the tab definition. The two
            // stay separate objects, so later edits do not leak into the persisted copy.
            SequenceTabMode.CopyTo(PersistedSequenceTabMode);

            if (ParentTabViewModel != null && ParentTabViewModel.SavedDefinition != null &&
                ParentTabViewModel.TabDefinition != null && ParentTabViewModel.TabDefinition.TabID != Guid.Empty)
                //If we are unsaved, we don't wish to treat this as a full save. We will wait until the save dialog is invoked.
                ParentTabViewModel.ExecuteTabSaveCommand();

            // WasPlaying is null until something records the play state, and null is treated as
            // playing, so a sequence starts by default.
            if ((WasPlaying??true) && this.StartSequenceCommand.CanExecute(null))
                this.StartSequenceCommand.Execute(null);

        }

        private void ExecuteCancelEditModeCommand()
        {
            // Restores the snapshot taken on entering edit mode. Assigning TabMode runs
            // OnTabModeChanged, which re-points the sequencer and moves the list observer to the
            // snapshot's list.
            TabMode = _beforeEditTabMode;
            IsEditMode = false;
            if ((WasPlaying??true) && this.StartSequenceCommand.CanExecute(null))
                this.StartSequenceCommand.Execute(null);
        }

        private void ExecuteEnterEditModeCommand()
        {
            // Records the play state before pausing so that save or cancel can resume playback.
            // The clone is the snapshot that cancel restores.
            WasPlaying = IsPlaying;
            if (IsPlaying)
                PauseSequence();
            _beforeEditTabMode = SequenceTabMode.Clone() as SequenceTabModeModel;

            IsEditMode = true;

            // Selects the first source in the list; SelectItemInListControl ignores this when the
            // list is empty.
            this.SelectItemInListControl(0);
        }

        private void ExecuteDeleteDataSourcesCommand(object arg)
        {
            // Holds the index of the first removed item, so the item that slides into its place
            // gets selected. Example: list A,B,C,D and delete [B,C]. B gives index 1, both are
            // removed, the list becomes A,D, and index 1 selects D. A failed removal resets the
            // index, and the next item in the loop sets it again.
            int nextIndex = -1;
            var collection = arg as IList;
            if (collection != null && collection.Count > 0)
            {
                if (HandleAutoEditMode())
                {
                    foreach (OccDataSourceModel dataSourceModel in collection.Cast<OccDataSourceModel>().ToList())   //ToList allows iteration while removing from the original colleciton.
                    {
                        if (nextIndex == -1)
                        {
                            nextIndex = this.SequenceTabMode.DataSources.IndexOf(dataSourceModel);
                        }
                        if (!this.SequenceTabMode.DataSources.Remove(dataSourceModel))
                        {
                            nextIndex = -1;
                        }
                    }
                }
            }
            else
            {
                // Any argument that is not a non-empty list is treated as a single source model;
                // anything else removes nothing.
                var dataModel = arg as OccDataSourceModel;
                if (dataModel != null)
                {
                    if (HandleAutoEditMode())
                    {
                        if (nextIndex == -1)
                        {
                            nextIndex = this.SequenceTabMode.DataSources.IndexOf(dataModel);
                        }
                        if (!this.SequenceTabMode.DataSources.Remove(dataModel))
                        {
                            nextIndex = -1;
                        }
                    }
                }
            }
            // When nextIndex is still -1, the current selection is left unchanged.
            this.SelectItemInListControl(nextIndex);
        }

        private void SelectItemInListControl(int indexToSelect)
        {
            // Clamps to the last item: with 3 items left, a request for index 5 selects index 2.
            // With an empty list the index becomes -1 and nothing is selected.
            if (indexToSelect >= 0)
            {
                int index = indexToSelect;
                //if the trying to select an item that's greater than the number of items in our list then select the last item
                if (index > (this.SequenceTabMode.DataSources.Count - 1))
                {
                    index = this.SequenceTabMode.DataSources.Count - 1;
                }
                // the edge case for if the to removed item is the last item on the list and we deleted the item on the bottom of the list
                if (index >= 0 && index <= (this.SequenceTabMode.DataSources.Count - 1))
                {
                    this.SelectedItem = this.SequenceTabMode.DataSources[index];
                }
            }
        }

        /// <summary>
        /// Hides the base member with a typed view of TabMode; it is null when TabMode is not a
        /// SequenceTabModeModel.
        /// </summary>
        public new SequenceTabModeModel SequenceTabMode => this.TabMode as SequenceTabModeModel;

        protected override void OnTabModeChanged(TabModeModel oldTabMode, TabModeModel newTabMode)
        {
            base.OnTabModeChanged(oldTabMode, newTabMode);
            // Keeps the sequencer reading the same model object the view edits.
            if (_cellSequencer != null)
                _cellSequencer.TabMode = SequenceTabMode;
            ObserveDataSources();
            this.NotifyPropertyChanged(nameof(SequenceTabMode));
        }

        public List<ReplacementMethodType> ReplacementMethods => REPLACEMENT_METHODS;

        public List<TimeUnit> TimeUnits => TIME_UNITS;

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                // Set returns true only when the value actually changes, so the command refresh
                // runs only on real transitions.
                if (Set(ref _isEditMode, value))
                {
                    RaiseSequenceCommandsCanExecuteChanged();
                    DeleteDataSourcesCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsPlaying
        {
            get => _isPlaying;
            set
            {
                // Subclasses react through IsPlayingChanged before the Start and Pause commands
                // re-evaluate.
                if (Set(ref _isPlaying, value))
                {
                    IsPlayingChanged();
                    RaiseSequenceCommandsCanExecuteChanged();
                }
            }
        }

        /// <summary>Start and Pause read IsPlaying, IsEditMode and the source list; MvvmLight 5's RelayCommand is told, the CommandManager does not ask it again.</summary>
        private void RaiseSequenceCommandsCanExecuteChanged()
        {
            StartSequenceCommand?.RaiseCanExecuteChanged();
            PauseSequenceCommand?.RaiseCanExecuteChanged();
        }

        private void ObserveDataSources()
        {
            // Moves the CollectionChanged handler from the previous list to the current one, so
            // only one list is watched at a time. It runs when TabMode is replaced and when the
            // model's DataSources property itself changes.
            if (_observedDataSources != null)
                _observedDataSources.CollectionChanged -= DataSources_CollectionChanged;
            _observedDataSources = SequenceTabMode?.DataSources;
            if (_observedDataSources != null)
                _observedDataSources.CollectionChanged += DataSources_CollectionChanged;
            RaiseSequenceCommandsCanExecuteChanged();
        }

        private void DataSources_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Adding or removing sources can change whether Start is enabled, since Start needs at
            // least one source.
            RaiseSequenceCommandsCanExecuteChanged();
        }

        protected virtual void IsPlayingChanged()
        {
        }

        /// <summary>
        /// Null means no play state has been recorded yet; every check here reads it with ?? true.
        /// </summary>
        public bool? WasPlaying
        {
            get => _wasPlaying;
            set => Set(ref _wasPlaying, value);
        }

        /// <summary>
        /// Null before the first load; UnloadTabModeAsync treats null as loaded.
        /// </summary>
        public bool? IsLoaded
        {
            get => _isLoaded;
            set => Set(ref _isLoaded, value);
        }

        /// <summary>
        /// Drag drop is default enabled unless is during sequence playback or manual changing 
        /// is in place. i.e. only allow to changing list during manual change.
        /// </summary>
        public virtual bool CanDragDropSourceList => true;

        private async void ExecuteDataSourcesDroppedCommand(DataSourceArgs args)
        {
            if (HandleAutoEditMode())
            {
                // Sources are inserted at the drop position in dropped order. Example: dropping
                // [S1,S2] at index 2 into A,B,C gives A,B,S1,S2,C. A source the repository does
                // not return, or one rejected by CanAddDataSource, is skipped and does not advance
                // the index.
                var insertIndex = args.DropInfo.InsertIndex;
                foreach (IDataSourceStartInfo dataSourceStartInfo in args.LaunchDataSources)
                {
                    ISerDataSource serDataSource = await SecurityManager.Repository.GetDataSourceAsync(dataSourceStartInfo.ID);
                    if (serDataSource != null)
                    {
                        OccDataSourceModel occDataSourceModel = new OccDataSourceModel(serDataSource);
                        if (CanAddDataSource(serDataSource))
                        {
                            this.SequenceTabMode.DataSources.Insert(insertIndex, occDataSourceModel);
                            insertIndex++;
                        }
                    }
                }
            }
        }

        private bool CanAddDataSource(ISerDataSource serDataSource)
        {
            bool result = true;
            // Example: with duplicates disallowed and a source of ID X already listed, dropping X
            // again returns false and the list is unchanged.
            if (!AllowDuplicateDataSourcesInSourceList && 
                this.SequenceTabMode.DataSources.Any(d => d.ID == serDataSource.ID))
            {
                result = false;
            }
            return result;
        }

        protected virtual bool HandleAutoEditMode()
        {

            // With the side panel open, an edit made outside edit mode enters edit mode
            // automatically, which pauses playback and takes the cancel snapshot. With the panel
            // closed, nothing is entered. The return value tells callers whether they may change
            // the list.
            if (!IsEditMode && this.SequenceTabMode.IsSidePanelExpanded)
            {
                EnterEditModeCommand.ExecuteIfCan();
            }
            return this.IsEditMode;
        }

        public override bool IsLocked => true;

        protected SequenceTabModeModel PersistedSequenceTabMode
        {
            // The model object held by the parent tab's definition. It is null when there is no
            // parent, no definition, or a model of another type.
            get { return this.ParentTabViewModel?.TabDefinition?.TabMode as SequenceTabModeModel; }
        }

        public override Task LoadTabModeAsync()
        {
            // Resumes playback if it was running at the last unload or if no state was ever
            // recorded.
            IsLoaded = true;
            if (WasPlaying??true)
                StartSequenceCommand.ExecuteIfCan();
            return Task.CompletedTask;
        }

        public override Task UnloadTabModeAsync()
        {
            // Records the play state only on the first unload after a load. Example: while
            // playing, the first unload sets WasPlaying true and then pauses; a second unload
            // skips this block, so WasPlaying is not overwritten with false.
            if (IsLoaded??true)
            {
                WasPlaying = IsPlaying;
                IsLoaded = false;
            }
            if (IsPlaying)
                PauseSequenceCommand.ExecuteIfCan();
            return Task.CompletedTask;
        }
        protected virtual bool CanExecuteStartSequenceCommand()
        {
            // Start needs a stopped sequence, no edit in progress, a parent tab and at least one
            // source in DataSourcesToSequence.
            return !IsPlaying && !IsEditMode && ParentTabViewModel != null && DataSourcesToSequence.Count > 0;
        }
        private void ExecuteStartSequenceCommandAsync()
        {
            StartSequence();
        }

        protected virtual void StartSequence()
        {
            // Remembers the cell count at start so that OnTabReloaded can tell the sequencer when
            // the layout's size has changed.
            _lastKnownCellCount = CellCount;
            CellSequencer.StartSequence();
        }

        private bool CanExecutePauseSequenceCommand()
        {
            return IsPlaying;
        }

        private void ExecutePauseSequenceCommand()
        {
            PauseSequence();
        }

        private void PauseSequence()
        {
            CellSequencer.PauseSequence();
            // Refreshes Start's enabled state directly as well, in addition to the refresh from
            // the IsPlaying setter.
            StartSequenceCommand.RaiseCanExecuteChanged();
        }

        protected override void OnTabModePropertyChanged(string propertyName)
        {
            // If the model's whole list is replaced, the collection observer must move to the new
            // list.
            if (propertyName == nameof(SequenceTabModeModel.DataSources))
                ObserveDataSources();
            if (PersistedSequenceTabMode != null)
            {
                CheckIsDirty();
                // Writing through is skipped when the working model is the persisted object
                // itself, since the change is already there.
                if (PersistedSequenceTabMode != SequenceTabMode)
                {
                    if (AutoPersistProperties.ContainsKey(propertyName))
                    {
                        PropertyInfo prop = AutoPersistProperties[propertyName];
                        object value = prop.GetValue(SequenceTabMode);
                        if (value is IList)
                        { 
                            // List values are passed to a constructor of the same list type taking
                            // the current list, so the persisted model is not handed the working
                            // model's list object.
                            value = Activator.CreateInstance(value.GetType(), value);
                        }
                        prop.SetValue(PersistedSequenceTabMode, value);
                    }
                }
            }
        }

        protected virtual Dictionary<string, PropertyInfo> AutoPersistProperties => SEQUENCE_AUTO_PERSIST_PROPERTIES;

        internal override bool HandleDataSource(CellViewModelBase cell, ISerDataSource serDataSource)
        {
            // A source assigned to a cell is appended to the sequence list when edit mode is on or
            // can be entered. The method returns true whether or not anything was added.
            if (HandleAutoEditMode())
            { 
                OccDataSourceModel occDataSourceModel = new OccDataSourceModel(serDataSource);
                if (CanAddDataSource(serDataSource))
                {
                    this.SequenceTabMode.DataSources.Add(occDataSourceModel);
                }

                if (!this.SequenceTabMode.IsSidePanelExpanded)
                {
                    // Opens the side panel if edit mode was already on with the panel closed, so
                    // the added source is visible.
                    this.SequenceTabMode.IsSidePanelExpanded = true;
                }
            }

            return true;
        }

        public DataSourceModel SelectedItem
        {
            get => _selectedItem;
            set => Set(ref _selectedItem, value);
        }

        public DataSourceModel LastDataSourceStreamed
        {
            get => _lastDataSourceStreamed;
            set => Set(ref _lastDataSourceStreamed, value);
        }
        
        /// <summary>
        /// The list the sequencer iterates; subclasses may override it to return a different list.
        /// </summary>
        public virtual IReadOnlyList<DataSourceModel> DataSourcesToSequence => SequenceTabMode.DataSources;

        /// <summary>
        /// It is 0 when there is no parent, no current layout or no cell list.
        /// </summary>
        public int CellCount => ParentTabViewModel?.CurrentLayout?.Cells?.Count ?? 0;

        public ICellSequencer CellSequencer=>_cellSequencer;

        private void ReceiveCellMaximizedChangeMessage(CellMaximizedChangeMessage message)
        {
            if (IsPlaying)
            {
                // Maximizing a cell pauses a running sequence; restoring the cell does not resume
                // it.
                if (message.IsMaximized)
                {
                    PauseSequenceCommand.Execute(null);
                }
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Drops both messenger registrations made in the constructor before disposing the
            // sequencer.
            Messenger.Default.Unregister(this);
            CellSequencer.Dispose();
        }

        internal override bool OnPerformingUserPlaybackAction(CellViewModelBase cell, UserPlaybackAction action)
        {
            // Checks run in this order: disallowed actions are rejected, other actions pause
            // playback unless exempt, and a disconnect on a video cell is passed to
            // OnCellClosedByUser. Returning true lets the action proceed.
            if (DISALLOWED_USER_ACTIONS.Contains(action))
            {
                return false;
            }

            if (IsPlaying && !NonAutoPauseActions.Contains(action))
            {
                Log.Info(
                    $"Pausing sequence because the action {action} was invoked.");
                PauseSequence();
            }

            if (action == UserPlaybackAction.DisconnectingCell)
            {
                var videoCell = cell as VideoCellViewModelBase;
                if (videoCell != null)
                {
                    OnCellClosedByUser(videoCell);
                }
            }

            return true;
        }

        protected virtual void OnCellClosedByUser(VideoCellViewModelBase videoCell)
        {}

        public bool CheckIsDirty()
        {
            // The parent's own check runs first. If the parent is clean, the tab still counts as
            // dirty when there is no persisted model or it differs from the working model. The
            // result is written back to the parent's flag.
            ParentTabViewModel.CheckIsDirty();
            var newIsDirty = ParentTabViewModel.IsDirty;
            if (!newIsDirty)
            {
                newIsDirty = (PersistedSequenceTabMode == null || !PersistedSequenceTabMode.IsEquivalentTo(SequenceTabMode));
            }
            ParentTabViewModel.IsDirty = newIsDirty;
            return newIsDirty;
        }

        public void OnSequenceStarting()
        {
            // Stops synchronized playback across the tab before the sequencer begins; the returned
            // task is started with RunAsync and not awaited.
            this.ParentTabViewModel?.StopSyncPlaybackAll().RunAsync();
        }

        public async Task CloseCell(DataSourceModel dataSource)
        {
            VideoCellViewModelBase[] cells;
            lock (_cellLock)
            {
                // Picks every video cell whose source ID equals the model's DataSourceID. The
                // array is taken under the lock and the cells are closed after it is released.
                cells = ParentTabViewModel
                    .CellViewModels
                    .OfType<VideoCellViewModelBase>()
                    .Where(c => c.DataSource?.ID == dataSource.DataSourceID)
                    .ToArray();
            }

            foreach (var cell in cells)
            {
                try
                {
                    await ParentTabViewModel.CloseCell(cell);
                }
                catch (Exception e)
                {
                    // A failed close is logged, and the remaining cells are still closed.
                    Log.DebugException(e);
                }
            }
        }

        public async Task<bool> LoadCellAsync(int layoutCellIndex, DataSourceModel dataSource, bool selectCell = false)
        {
            CellViewModelBase cell = null;
            lock (_cellLock)
            {
                // Returns false for an index past the last cell, for example index 4 in a
                // four-cell layout.
                if (layoutCellIndex > ParentTabViewModel.CellViewModels.Count - 1)
                {
                    Log.Warn(
                        $"Trying to load video in cell {layoutCellIndex} when only {ParentTabViewModel.CellViewModels.Count} cell(s) in the current layout.");
                    return false;
                }

                cell = ParentTabViewModel.CellViewModels[layoutCellIndex];
            }

            if (dataSource == null
                || cell == null)
            {
                Log.Warn("unable to load next video in sequence");
                return false;
            }

            VideoCellViewModel cellToUse = cell as VideoCellViewModel;
            // A cell that is not a VideoCellViewModel gets a new video through LoadVideo on the
            // tab's dispatcher; a video cell is reloaded in place.
            if (cellToUse == null)
            {
                try
                {
                    // InvokeAsync returns an operation whose result is the task from LoadVideo.
                    // The first await yields that task and the second waits for it, so its
                    // exceptions reach the catch below.
                    await await ParentTabViewModel.Dispatcher.InvokeAsync(() =>
                    {
                        Log.Debug(
                            $"Trying to load cell at index {layoutCellIndex} in tab {ParentTabViewModel.TabDefinition.Name}");
                        // Cells that are not yet video cells get a new video cell with the source.
                        return ParentTabViewModel.LoadVideo(
                            cell,
                            dataSource.DataSourceID,
                            rotation: VideoRotation.Rotation0,
                            selectCell: selectCell,
                            dataStorageSource: StorageSource.LTS);
                    });
                }
                catch (Exception e)
                {
                    Log.DebugException(e);
                    return false;
                }
            }
            else
            {
                // A video cell that still has video loading (not loaded and not cancelled) is left
                // alone rather than reloaded.
                if (!cellToUse.IsLoaded && !cellToUse.IsCancelled && cellToUse.HasVideo)
                {
                    Log.Warn("Could not reload cell in sequence. Cell has not finished loading.");
                    return false;
                }

                try
                {
                    await ReloadCellWithNewDataSource(cellToUse, dataSource);
                }
                catch (Exception e)
                {
                    Log.DebugException(e);
                    return false;
                }
            }

            return true;
        }

        private async Task ReloadCellWithNewDataSource(VideoCellViewModelBase viewModel, DataSourceModel dataSourceModel)
        {
            // Rejects a missing ID before switching threads, so the caller's catch in
            // LoadCellAsync sees the exception and returns false.
            if (dataSourceModel.DataSourceID == null)
            {
                throw new ArgumentNullException(nameof(dataSourceModel.DataSourceID));
            }

            // Runs the reload on the cell's own dispatcher; the double await waits for the inner
            // task, as in LoadCellAsync.
            await await viewModel.Dispatcher.InvokeAsync(() => ReloadCellWithNewDataSourceCore(viewModel, dataSourceModel));
        }

        private async Task ReloadCellWithNewDataSourceCore(VideoCellViewModelBase viewModel, DataSourceModel dataSourceModel)
        {
            // The cell's video info is reset to the new source ID inside ReloadCellContentAsync. A
            // false result ends the reload without touching the overlay or the live state.
            var success = await viewModel.ReloadCellContentAsync(() =>
            {
                viewModel.CellInfo.ResetVideoInfo(dataSourceModel.DataSourceID);
                return Task.CompletedTask;
            });
            if(!success)
                return;

            viewModel.Element?.Overlay.OnUpdateRequested(this);

            // A reloaded cell that is not live is moved to live.
            if (viewModel.IsLive)
                return;

            await viewModel.PlaybackManager.GoLive();
        }

        /// <summary>
        /// Returns the index of the first cell that does not contain a data source.
        /// </summary>
        public int? GetNextEmptyCellIndex(int startIndex)
        {
            lock (_cellLock)
            {
                try
                {
                    // Searches forward from startIndex, then wraps to the start. Example: 6 cells
                    // with empty cells at 1 and 4 and startIndex 5. Cell 5 is not empty, the wrap
                    // scans 0 to 4 and returns 1. A startIndex past the end is clamped to the last
                    // cell.
                    var cells = 
                        this.ParentTabViewModel.CellViewModels;
                    if (cells.Count <= 0)
                        return null;

                    if (startIndex > cells.Count - 1)
                        startIndex = cells.Count - 1;
                    
                    for (var i = startIndex; i <= cells.Count - 1; i++)
                    {
                        if (cells[i] is EmptyCellViewModel)
                            return i;
                    }

                    if (startIndex > 0)
                    {
                        for (var i = 0; i <= startIndex - 1; i++)
                        {
                            if (cells[i] is EmptyCellViewModel)
                                return i;
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception during the scan is logged and reported as no empty cell.
                    Log.DebugException(e);
                }
                return null;
            }
        }

        public int? IsDataSourceStreaming(DataSourceModel dataSource)
        {
            lock (_cellLock)
            {
                //find a defer source that matches the data source and return the first such instance
                for (var i = 0; i <= this.ParentTabViewModel.CellViewModels.Count - 1; i++)
                {
                    // Cells that are not video cells, or that have no source, give a null ID and
                    // are skipped.
                    string cellId = (this.ParentTabViewModel.CellViewModels[i] as VideoCellViewModelBase)?.DataSource?.ID;
                    if (cellId.HasValue() && string.Equals(dataSource.DataSourceID, cellId))
                    {
                        return i;
                    }
                }
                return null;
            }
        }

        private int _lastKnownCellCount;
        private bool _isEditMode;
        private SequenceTabModeModel _beforeEditTabMode;
        private bool _isPlaying;
        private System.Collections.Specialized.INotifyCollectionChanged _observedDataSources;
        private bool? _wasPlaying;
        private bool? _isLoaded;
        private readonly ICellSequencer _cellSequencer;

        internal override void OnTabReloaded()
        {
            base.OnTabReloaded();
            // Notifies the sequencer only when the count differs from the last one recorded.
            // Example: a layout change from 4 to 9 cells calls OnCellCountChanged once, and a
            // later reload at 9 cells does not.
            if (_lastKnownCellCount != CellCount)
            {
                _lastKnownCellCount = CellCount;
                _cellSequencer.OnCellCountChanged();
            }
        }

        public string GetDataSourceIdByCellIndex(int cellIndex)
        {
            lock (_cellLock)
            {
                // An index past the last cell, or a cell that is not a video cell, gives null.
                if (cellIndex <= this.ParentTabViewModel.CellViewModels.Count - 1)
                {
                    VideoCellViewModelBase cell = (this.ParentTabViewModel.CellViewModels[cellIndex] as VideoCellViewModelBase);
                    return cell?.DataSource?.ID;
                }
                return null;
            }
        }

        public async Task CloseCell(int cellIndex)
        {
            CellViewModelBase cell = null;
            lock (_cellLock)
            {
                // An index at or past the cell count does nothing. The cell is chosen under the
                // lock and closed after it is released.
                if (cellIndex >= ParentTabViewModel.CellViewModels.Count)
                    return;
                cell = ParentTabViewModel.CellViewModels[cellIndex];
            }

            await ParentTabViewModel.CloseCell(cell);
        }

        private DataSourceModel _lastDataSourceStreamed;
        private DataSourceModel _selectedItem;

        /// <summary>
        /// Empty hook; subclasses override it to remove a source while sequencing.
        /// </summary>
        public virtual void RemoveDataSourceFromSequence(DataSourceModel dataSource)
        { }

        public override bool RestoreCellsOnLoad => false;
    }
}
