/*
 * Backs a dialog for drawing and editing analytic zones over a device video snapshot, with
 * save/cancel, delete, point editing, live/jump-to-time playback and zone-name validation.
 * Subclasses supply the load, save and new-zone logic plus dialog texts, while this base keeps the
 * zone list, selection, dirty tracking and designer geometry in step. Commands are built in the
 * constructor and then the video helper is initialized with this instance; Snapshot updates from
 * the helper set the aspect ratio and designer width, which in turn derive the designer height.
 * Edits from the designer surface go through DesignerChanged, which latches a dirty flag that
 * GetIsDirty and the save command read. Two ignore flags stop selection changes from echoing
 * between the view model and the designer control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.Events;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Extensions.NumericExtensions;
using static Dranetia.Phoenix.Common.Extensions.StringExtensions;
using static Dranetia.Phoenix.Common.Extensions.TaskExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public abstract class ObjectEditorViewModelBase<TAnalyticSession> : CommonViewModelBase, ITimeJumpBarViewModel, ISupportVideoHelper, ISelectItems
        where TAnalyticSession : IAnalyticSession
    {
        /// <summary>
        /// Designer width used until a snapshot supplies its real pixel width.
        /// </summary>
        private static readonly int DEFAULT_XRESOLUTION = 2048;

        protected readonly IClientServiceRouter _clientServiceRouter;
        protected readonly IGlobalWindowManager _globalWindowManager;
        protected readonly ICanConfig _device;
        protected readonly IVideoHelper _videoHelper;
        protected TAnalyticSession _originalAnalyticSession;

        private TAnalyticSession _analyticSession;
        private AnalyticBehaviorModel _selectedAnalyticBehavior;
        protected DeviceSettingGroupModel _settingGroup;
        private DrareDorDataSourceModel _dataSource;
        private IList _selectedAnalyticBehaviors;
        private int _designerXResolution = DEFAULT_XRESOLUTION;
        private int _designerYResolution;
        private double _scaleFactor = 1;
        private double _aspectRatio;
        private bool _ignoreSelectionSync;
        private DateTime? _timeStamp;
        private bool _showSpinner;
        private BitmapSource _snapshot;
        private bool _jumpToTimePopupIsOpen;
        private string _errorMessage;
        /// <summary>
        /// Null means "work it out by comparing sessions"; true is set by DesignerChanged and makes
        /// GetIsDirty report dirty without comparing. Reset to null whenever a new AnalyticSession
        /// is assigned.
        /// </summary>
        protected bool? _cachedIsDirty;
        private bool _isSaveInProgress;
        private bool _ignoreSelectionChangedCommand;
        private bool _isTimeJumpAllowed;
        private ZoneNameValidationResult _isSelectedZoneNameValid;
        private string _selectedZoneName;
        private bool _isLoading;

        protected abstract string JumpFailedTitle { get; }
        protected abstract string JumpFailedMessage { get; }
        public abstract string VideoNotAvailableMessage { get; }

        protected abstract string DeleteObjectSingleMessage { get; }
        protected abstract string DeleteObjectPluralMessage { get; }
        protected abstract string DeleteObjectTitle { get; }

        /// <summary>
        /// Commands are wired before the video helper is initialized with this view model, so they
        /// already exist once the helper starts working with it. The device is optional and is
        /// handed to the helper as given.
        /// </summary>
        public ObjectEditorViewModelBase(IGlobalWindowManager windowMgr, IClientServiceRouter clientServiceRouter, DeviceSettingGroupModel settingGroup, JumpToPopupViewModel jumpToPopupViewModel, IVideoHelper videoHelper, ICanConfig device = null)
        {
            _clientServiceRouter = clientServiceRouter;
            _globalWindowManager = windowMgr;
            _settingGroup = settingGroup;
            _device = device;

            _videoHelper = videoHelper;

            SaveSettingsCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveSettingsCommand, CanExecuteSaveSettingsCommand);
            CancelSettingsCommand = new RelayCommand<ICloseable>(ExecuteCancelSettingsCommand);
            NewItemCommand = new RelayCommand<Point?>(ExecuteNewItemCommand, CanExecuteNewItemCommand);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            DeletePointCommand = new RelayCommand<object>(ExecuteDeletePointCommand);
            DeleteItemCommand = new RelayCommand<object>(ExecuteDeleteItemCommand);
            DragPointCompletedCommand = new RelayCommand<DragPointCompletedRoutedEventArgs>(ExecuteDragPointCompletedCommand);
            UpdateScaleFactorCommand = new RelayCommand<DependencyPropertyChangedEventArgs>(ExecuteUpdateScaleFactorCommand);
            SelectionChangedCommand = new RelayCommand<ItemsListRoutedEventArgs>(ExecuteSelectionChangedCommand);
            ItemsMovedCommand = new RelayCommand<ItemsListRoutedEventArgs>(ExecuteItemsMovedCommand);
            SkipBackCommand = new AsyncDelegateCommand(ExecuteSkipBackCommand, CanExecuteSkipBackCommand);
            GoLiveCommand = new AsyncDelegateCommand(ExecuteGoLiveCommand, CanExecuteGoLiveCommand);
            JumpToTimeCommand = new AsyncDelegateCommand<DateTimeEventArgs>(ExecuteJumpToTimeCommand, CanExecuteJumpToTimeCommand);
            CloseJumpToTimeCommand = new RelayCommand(ExecuteCloseJumpToTimeCommand, CanExecuteCloseJumpToTimeCommand);
            JumpToPopupModel = jumpToPopupViewModel;

            _videoHelper.Initialize(this, _device);
        }

        public override void Cleanup()
        {
            // The video helper is disposed before the base cleanup runs.
            _videoHelper.Dispose();

            base.Cleanup();
        }

        public bool? DialogResult { get; set; }
        public TAnalyticSession AnalyticSession
        {
            get { return _analyticSession; }
            set
            {
                // Replacing the session drops the latched dirty flag so the new session is judged
                // by comparison with the original, then lets subclasses react.
                if (Set(ref _analyticSession, value))
                {
                    _cachedIsDirty = null;

                    OnAnalyticSessionSet();
                }
            }
        }

        public AnalyticBehaviorModel SelectedAnalyticBehavior
        {
            get { return _selectedAnalyticBehavior; }
            set
            {
                if (Set(ref _selectedAnalyticBehavior, value))
                {
                    OnSelectedAnalyticBehaviorChanged();
                }
            }
        }

        public IList SelectedAnalyticBehaviors
        {
            get { return _selectedAnalyticBehaviors; }
            private set { Set(ref _selectedAnalyticBehaviors, value); }
        }

        public DrareDorDataSourceModel DataSource
        {
            get { return _dataSource; }
            set { Set(ref _dataSource, value); }
        }

        public int DesignerXResolution
        {
            get { return _designerXResolution; }
            private set
            {
                // A width change recomputes the height from AspectRatio, e.g. width 2048 at ratio
                // 16/9 gives height 1152.
                if (Set(ref _designerXResolution, value))
                {
                    UpdateDesignerYResolution();
                }
            }
        }

        public int DesignerYResolution
        {
            get { return _designerYResolution; }
            private set { Set(ref _designerYResolution, value); }
        }

        /// <summary>
        /// Checks in order: a latched designer edit wins; no session is never dirty; a session with
        /// no original to compare against is always dirty; otherwise the session's own Equals
        /// against the original decides.
        /// </summary>
        public virtual bool GetIsDirty()
        {
            if (_cachedIsDirty == true)
            {
                return true;
            }

            if (AnalyticSession == null)
            {
                return false;
            }

            if (AnalyticSession != null && _originalAnalyticSession == null)
            {
                return true;
            }

            return !AnalyticSession.Equals(_originalAnalyticSession);
        }

        public bool ShowSpinner
        {
            get { return _showSpinner; }
            set
            {
                Set(ref _showSpinner, value);
            }
        }

        /// <summary>
        /// Live means no timestamp is held; a jump that returns a time moves the view off live.
        /// </summary>
        public bool IsLive => !_timeStamp.HasValue;

        public DateTime? TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                if (Set(ref _timeStamp, value))
                {
                    // IsLive is computed from TimeStamp, so its change is raised here by hand.
                    NotifyPropertyChanged(nameof(IsLive));
                }
            }
        }

        public BitmapSource Snapshot
        {
            get { return _snapshot; }
            set
            {
                // Remembered before Set so the first non-null snapshot can be detected.
                var wasNull = _snapshot == null;
                if (Set(ref _snapshot, value) && value != null)
                {
                    // this prop will get updated with every jump (eg. skip back comand) so it cannot be readonly
                    AspectRatio = (double)_snapshot.PixelWidth / _snapshot.PixelHeight;
                    // Setting AspectRatio first and then the width recomputes the height twice;
                    // e.g. a 1920x1080 snapshot gives ratio 1.777..., height 1152 from the old
                    // 2048 width, then width 1920 and final height 1080.
                    DesignerXResolution = _snapshot.PixelWidth;

                    if (wasNull)
                    {
                        // Several CanExecute checks depend on Snapshot being non-null, so WPF is
                        // asked to requery them once the first image arrives.
                        CommandManager.InvalidateRequerySuggested();
                    }
                }
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value); }
        }

        public bool JumpToTimePopupIsOpen
        {
            get { return _jumpToTimePopupIsOpen; }
            set { Set(ref _jumpToTimePopupIsOpen, value); }
        }

        public JumpToPopupViewModel JumpToPopupModel { get; }

        public double ScaleFactor
        {
            get { return _scaleFactor; }
            private set
            {
                if (Set(ref _scaleFactor, value))
                {
                    // Each change is pushed down to every zone so the shapes follow the designer's
                    // zoom.
                    UpdateScaleFactors();
                }
            }
        }

        public double AspectRatio
        {
            get { return _aspectRatio; }
            private set
            {
                if (Set(ref _aspectRatio, value))
                {
                    UpdateDesignerYResolution();
                }
            }
        }

        public string DataSourceId => AnalyticSession?.DataSourceId;

        public IList<AnalyticBehaviorModel> AnalyticBehaviors => AnalyticSession?.AnalyticBehaviors;

        public bool IsSaveInProgress
        {
            get { return _isSaveInProgress; }
            set { Set(ref _isSaveInProgress, value); }
        }

        public bool IsTimeJumpAllowed
        {
            get => _isTimeJumpAllowed;
            set => Set(ref _isTimeJumpAllowed, value);
        }

        public ZoneNameValidationResult IsSelectedZoneNameValid
        {
            get => _isSelectedZoneNameValid;
            set
            {
                if (Set(ref _isSelectedZoneNameValid, value))
                {
                    // Save availability depends on this result, so the command is requeried when
                    // it changes.
                    SaveSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string SelectedZoneName
        {
            get => _selectedZoneName;
            set
            {
                if (Set(ref _selectedZoneName, value))
                {
                    // Revalidates the name and, when valid, copies the trimmed name onto the
                    // selected zone.
                    SelectedZoneNameChanged();
                }
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (Set(ref _isLoading, value))
                {
                    OnIsLoadingChanged();
                }
            }
        }

        protected virtual void OnIsLoadingChanged()
        {
            // Save is blocked while loading, so the command is requeried on each change of the
            // flag.
            SaveSettingsCommand.RaiseCanExecuteChanged();
        }

        public ICommand NewItemCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand DeletePointCommand { get; }
        public ICommand DeleteItemCommand { get; }
        public ICommand DragPointCompletedCommand { get; }
        public ICommand UpdateScaleFactorCommand { get; }
        public ICommand SelectionChangedCommand { get; }
        public ICommand ItemsMovedCommand { get; }
        public IAsyncCommand GoLiveCommand { get; private set; }
        public IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand { get; private set; }
        public IAsyncCommand SkipBackCommand { get; private set; }
        public ICommand CloseJumpToTimeCommand { get; private set; }

        public RelayCommand<ICloseable> SetResolutionCommand { get; private set; }
        public RelayCommand<ICloseable> CancelResolutionCommand { get; private set; }

        public IAsyncCommand SaveSettingsCommand { get; private set; }
        public RelayCommand<ICloseable> CancelSettingsCommand { get; private set; }

        protected abstract Task ExecuteSaveSettingsCommand(ICloseable window);

        protected virtual void ExecuteCancelSettingsCommand(ICloseable window)
        {
            DialogResult = false;
            // DialogResult is set before closing so the caller sees a cancelled result.
            window.Close();
        }

        protected virtual bool CanExecuteSaveSettingsCommand(ICloseable window)
        {
            // A save or load in progress disables saving regardless of other state.
            if (IsSaveInProgress || IsLoading)
            {
                return false;
            }

            return IsSelectedZoneNameValid != ZoneNameValidationResult.Valid || GetIsDirty();
        }

        public virtual bool AllowPlayback => true;

        protected async Task LoadAnalyticBehaviorsInternalAsync()
        {
            // The finally block clears IsLoading even if the subclass load throws, so saving is
            // not left disabled.
            IsLoading = true;
            try
            {
                await LoadAnalyticBehaviorsAsync();
            }
            finally
            {
                IsLoading = false;
            }
        }

        protected abstract Task LoadAnalyticBehaviorsAsync();

        protected virtual void StartVideo(Size imageSize)
        {
            _videoHelper.Start(imageSize);
        }

        private bool CanExecuteGoLiveCommand()
        {
            // Going live needs an open data session, a non-live position, no jump already running
            // and a snapshot on screen.
            return _videoHelper.HasDataSession && !IsLive && !_videoHelper.IsJumping && Snapshot != null;
        }

        private async Task ExecuteGoLiveCommand()
        {
            try
            {
                // The jump runs under the helper's timeout; the time it returns becomes TimeStamp
                // and so also sets IsLive. Both jump commands are then requeried since their
                // CanExecute depends on the new state.
                TimeStamp = await _videoHelper.JumpAsync(null).TimeoutAfter(VideoHelper.JUMP_TIMEOUT);
                (GoLiveCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
                (JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
            }
            catch (Exception exception)
            {
                // Any failure, including a timeout, is logged and shown with the subclass's
                // jump-failed texts.
                Log.DebugException(exception);
                _globalWindowManager.ShowErrorDialog(JumpFailedTitle, JumpFailedMessage);
            }
        }

        private bool CanExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs)
        {
            // Unlike GoLive, this also requires that the subclass allows playback; the requested
            // time itself is not checked.
            return _videoHelper.HasDataSession && !_videoHelper.IsJumping && Snapshot != null && AllowPlayback;
        }

        private async Task ExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs)
        {
            try
            {
                TimeStamp = await _videoHelper.JumpAsync(eventArgs.DateTime).TimeoutAfter(VideoHelper.JUMP_TIMEOUT);
                (GoLiveCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
                (JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
            }
            catch (TimeoutException e)
            {
                // A timeout gets the subclass's jump-failed texts, while any other error is shown
                // as "no recordings" using the shared strings.
                Log.DebugException(e);
                _globalWindowManager.ShowErrorDialog(JumpFailedTitle, JumpFailedMessage);
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.JumpToTimeNoRecordingsTitle, PhoenixStrings.JumpToTimeNoRecordingsMessage);
            }
        }

        private bool CanExecuteSkipBackCommand()
        {
            // Skip back is 30 seconds before the current position, or before the present UTC time
            // when live; e.g. a TimeStamp of 10:00:30 jumps to 10:00:00.
            var timeStamp = TimeStamp ?? DateTime.UtcNow;
            return CanExecuteJumpToTimeCommand(new DateTimeEventArgs(timeStamp.AddSeconds(-30)));
        }

        private Task ExecuteSkipBackCommand()
        {
            var timeStamp = TimeStamp ?? DateTime.UtcNow;
            return ExecuteJumpToTimeCommand(new DateTimeEventArgs(timeStamp.AddSeconds(-30)));
        }

        private bool CanExecuteCloseJumpToTimeCommand()
        {
            return JumpToTimePopupIsOpen;
        }

        private void ExecuteCloseJumpToTimeCommand()
        {
            JumpToTimePopupIsOpen = false;
        }

        protected virtual void OnSelectedAnalyticBehaviorChanged()
        {
            if (!_ignoreSelectionSync)
            {
                // Unless the selection came from the designer, every zone's IsSelected is set so
                // only the selected one is marked; with a null selection all are cleared.
                AnalyticBehaviors.ForEach(item => item.IsSelected = ReferenceEquals(item, SelectedAnalyticBehavior));
            }
            // Feeds the name editor with the trimmed name, or an empty string when nothing is
            // selected.
            SelectedZoneName = SelectedAnalyticBehavior?.Name?.Trim() ?? string.Empty;
        }

        protected virtual void OnAnalyticSessionSet()
        {
        }

        public void SelectItems(IList items)
        {
            // Both flags are raised so that setting the selection neither rewrites IsSelected
            // through OnSelectedAnalyticBehaviorChanged nor is handled again when the designer
            // reports its selection change; finally always clears them.
            _ignoreSelectionSync = true;
            _ignoreSelectionChangedCommand = true;
            try
            {
                SetSelectedAnalyticBehaviors(items);

                // Marks exactly the given items as selected, which may be several.
                AnalyticBehaviors.ForEach(item => item.IsSelected = items.Contains(item));
            }
            finally
            {
                _ignoreSelectionChangedCommand = false;
                _ignoreSelectionSync = false;
            }
        }

        protected void UpdateSelectedItems()
        {
            // Rebuilds the selection from the zones' IsSelected flags.
            SetSelectedAnalyticBehaviors((AnalyticBehaviors?.Where(ab => ab.IsSelected))?.ToList());
        }

        private bool UpdateIsSelectedZoneNameValid()
        {
            // With no zone selected the name is treated as valid, so an empty editor does not
            // block saving.
            var val = ZoneNameValidationResult.Valid;

            if (SelectedAnalyticBehavior != null)
            {
                var name = SelectedZoneName?.Trim();
                val = GetIsSelectedZoneNameValid(name);
            }

            IsSelectedZoneNameValid = val;
            return val == ZoneNameValidationResult.Valid;
        }

        /// <summary>
        /// A name HasValue rejects is Required; otherwise a case-insensitive match with any other
        /// zone's name under the current culture is Duplicate. The selected zone is skipped so
        /// keeping its own name is allowed.
        /// </summary>
        protected virtual ZoneNameValidationResult GetIsSelectedZoneNameValid(string name)
        {
            if (name.HasValue())
            {
                if (AnalyticBehaviors.Any(zone => zone != SelectedAnalyticBehavior && string.Equals(name, zone.Name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    return ZoneNameValidationResult.Duplicate;
                }
            }
            else
            {
                return ZoneNameValidationResult.Required;
            }

            return ZoneNameValidationResult.Valid;
        }

        private void SelectedZoneNameChanged()
        {
            // Only a valid name is written back to the zone, trimmed; an invalid one stays in the
            // editor and the zone keeps its previous name.
            if (UpdateIsSelectedZoneNameValid() && SelectedAnalyticBehavior != null)
            {
                SelectedAnalyticBehavior.Name = SelectedZoneName?.Trim();
            }

            SaveSettingsCommand.RaiseCanExecuteChanged();
        }

        public virtual void OnWindowClosing(Window window, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void ExecuteUpdateScaleFactorCommand(DependencyPropertyChangedEventArgs args)
        {
            // The designer reports its zoom as a dependency-property change; the new value is
            // expected to be a double.
            ScaleFactor = (double)args.NewValue;
        }

        protected virtual bool CanExecuteNewItemCommand(Point? arg)
        {
            return Snapshot != null;
        }

        private void ExecuteNewItemCommand(Point? cursorPoint)
        {
            // The context command always creates a polygon with no detection type at the clicked
            // point.
            NewAnalyticBehavior(cursorPoint, ObjectShapeType.Polygon, ObjectDetectionType.None);
        }

        public void NewAnalyticBehavior(Point? topLeft, ObjectShapeType shapeType, ObjectDetectionType objectDetectionType)
        {
            // A null position places the new zone at the origin.
            var newAnalytic = NewAnalyticBehaviorModel(topLeft ?? new Point(0, 0), shapeType, objectDetectionType);

            AnalyticBehaviors?.Add(newAnalytic);
            // The new zone becomes the only selected one, and the edit marks the dialog dirty.
            SelectedAnalyticBehavior = newAnalytic;
            DesignerChanged();
        }

        private void ExecuteDragPointCompletedCommand(DragPointCompletedRoutedEventArgs args)
        {
            ObjectDetectionRelativePoint movePoint = args.MovePoint;
            InsertPointLineModel insertPoint = args.InsertPoint;

            // A moved existing point takes precedence; only when none is given is a point inserted
            // on a line. Either way the owning shape applies the change and the dialog becomes
            // dirty.
            if (movePoint != null)
            {
                movePoint.Owner.UpdatePoint(movePoint, args.NewAbsolutePosition, args.NewRelativePosition);
                DesignerChanged();
            }
            else if (insertPoint != null)
            {
                insertPoint.Owner.InsertPoint(insertPoint, args.NewAbsolutePosition, args.NewRelativePosition);
                DesignerChanged();
            }
        }

        private void ExecuteDeletePointCommand(object args)
        {
            DeletePoint(args as ObjectDetectionRelativePoint);
        }

        public void DeletePoint(ObjectDetectionRelativePoint relPoint)
        {
            if (relPoint != null)
            {
                // The owning shape removes its point; a null argument, e.g. a wrong type from the
                // view, does nothing.
                relPoint.Owner.DeletePoint(relPoint);
                DesignerChanged();
            }
        }

        private void ExecuteDeleteItemCommand(object args)
        {
            DeleteZone(args as AnalyticBehaviorModel);
        }

        public void DeleteZone(AnalyticBehaviorModel zone)
        {
            if (zone != null)
            {
                // Single-zone delete always asks with the singular message; only a confirmed
                // dialog removes the zone.
                var result = _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(DeleteObjectTitle, DeleteObjectSingleMessage,
                        new DialogButtonCancel(),
                        new DialogButtonDefault()));
                if (result == true)
                {
                    // The selection is cleared and dirtiness latched only when the zone was really
                    // in the list.
                    if (AnalyticBehaviors.Remove(zone))
                    {
                        FixSelectionAfterDelete();
                        DesignerChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the shift that brings points lying past any designer edge back inside and applies
        /// it to all points, so the shape keeps its form. NaN marks an axis with nothing out of
        /// range.
        /// </summary>
        protected IList<Point> EnsureFullyOnDesigner(IList<Point> points)
        {
            double applyXOffset = double.NaN;
            double applyYOffset = double.NaN;

            foreach (var point in points)
            {
                if (point.X < 0)
                {
                    // For points left of or above the edge the largest needed positive shift wins;
                    // e.g. X values -10 and -4 give +10.
                    applyXOffset = Math.Max(applyXOffset.IfNaN(0), -point.X);
                }
                else if (point.X > DesignerXResolution)
                {
                    // For points past the right or bottom edge the most negative shift wins; e.g.
                    // width 2048 and X 2100 give -52, moving that point to 2048.
                    applyXOffset = Math.Min(applyXOffset.IfNaN(0), (DesignerXResolution - point.X));
                }

                if (point.Y < 0)
                {
                    applyYOffset = Math.Max(applyYOffset.IfNaN(0), -point.Y);
                }
                else if (point.Y > DesignerYResolution)
                {
                    applyYOffset = Math.Min(applyYOffset.IfNaN(0), (DesignerYResolution - point.Y));
                }
            }

            if (applyXOffset.IsNaN() && applyYOffset.IsNaN())
            {
                // When nothing is out of range the same list instance is returned unchanged.
                return points;
            }

            return points.Select(p => OffsetPoint(p, applyXOffset, applyYOffset)).ToList();
        }

        protected Point OffsetPoint(Point point, double xOffset, double yOffset)
        {
            // A NaN offset leaves that coordinate as it is.
            return new Point(point.X + xOffset.IfNaN(0), point.Y + yOffset.IfNaN(0));
        }

        private bool CanExecuteDeleteCommand()
        {
            // False when there are no zones or none is selected.
            return AnalyticBehaviors?.Where(i => i.IsSelected).Any() == true;
        }

        private void ExecuteDeleteCommand()
        {
            var zones = AnalyticBehaviors.Where(i => i.IsSelected).ToList();

            if (zones.Any())
            {
                // The plural message is a format string that receives the number of zones, e.g. 3.
                var message = zones.Count == 1 ? DeleteObjectSingleMessage : string.Format(DeleteObjectPluralMessage, zones.Count);

                var result = _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(DeleteObjectTitle, message,
                        new DialogButtonCancel(),
                        new DialogButtonDefault()));
                if (result == true)
                {
                    // The selected zones were copied to a list first, so removing them does not
                    // disturb the enumeration.
                    foreach (var item in zones)
                    {
                        AnalyticBehaviors.Remove(item);
                    }

                    FixSelectionAfterDelete();
                    DesignerChanged();
                }
            }
        }

        protected abstract AnalyticBehaviorModel NewAnalyticBehaviorModel(Point cursorPoint, ObjectShapeType shapeType, ObjectDetectionType objectDetectionType);

        private void DesignerChanged()
        {
            // The flag is latched once; save is requeried only on the first edit rather than on
            // every drag.
            if (_cachedIsDirty != true)
            {
                _cachedIsDirty = true;
                SaveSettingsCommand.RaiseCanExecuteChanged();
            }
        }

        private void FixSelectionAfterDelete()
        {
            // After deleting, the selection list is empty and no single zone stays selected.
            SetSelectedAnalyticBehaviors(new List<AnalyticBehaviorModel>());
        }

        private void ExecuteSelectionChangedCommand(ItemsListRoutedEventArgs args)
        {
            // Ignores the designer's event while SelectItems is pushing a selection, so it is not
            // applied twice.
            if (_ignoreSelectionChangedCommand)
            {
                return;
            }

            // The designer already marks its own items, so zone IsSelected flags are not rewritten
            // here.
            _ignoreSelectionSync = true;
            try
            {
                SetSelectedAnalyticBehaviors(args.Items);
            }
            finally
            {
                _ignoreSelectionSync = false;
            }
        }

        private void SetSelectedAnalyticBehaviors(IList items)
        {
            SelectedAnalyticBehaviors = items;

            // One item becomes the editable selected zone; zero or several leave no single
            // selection, which also empties the name editor.
            if (items.Count == 1)
            {
                SelectedAnalyticBehavior = items[0] as AnalyticBehaviorModel;
            }
            else
            {
                SelectedAnalyticBehavior = null;
            }
        }

        private void ExecuteItemsMovedCommand(ItemsListRoutedEventArgs args)
        {
            // Moving items only marks the dialog dirty; the designer has already moved the shapes.
            DesignerChanged();
        }

        private void UpdateScaleFactors()
        {
            // Iterates over a copy of the zone list.
            foreach (var item in AnalyticBehaviors.ToList())
            {
                item.ScaleFactor = ScaleFactor;
            }
        }

        private void UpdateDesignerYResolution()
        {
            if (AspectRatio > 0)
            {
                // Height is width divided by ratio, rounded to the nearest integer; e.g. 1920 /
                // (4/3) gives 1440. A missing or non-positive ratio gives height 0.
                DesignerYResolution = Convert.ToInt32(DesignerXResolution / AspectRatio);
            }
            else
            {
                DesignerYResolution = 0;
            }
        }

        /// <param name="designerXResolution">Designer Width</param>
        /// <param name="designerYResolution">Designer Height</param>
        protected void SetDesignerProperties(int designerXResolution, int designerYResolution)
        {
            // Non-positive sizes leave everything unchanged.
            if (designerXResolution > 0 && designerYResolution > 0)
            {
#pragma warning disable 612
                // The backing fields are set directly with explicit property names, so change
                // events fire without the setters' height recalculation. The ratio comes from the
                // arguments, while both resolutions are read from AnalyticSession, which must not
                // be null here.
                Set(ref _aspectRatio, designerXResolution / (double)designerYResolution, nameof(AspectRatio));
#pragma warning restore 612

                Set(ref _designerXResolution, AnalyticSession.DesignerXResolution, nameof(DesignerXResolution));
                Set(ref _designerYResolution, AnalyticSession.DesignerYResolution, nameof(DesignerYResolution));
            }
        }
    }
}
