/*
 * Base view model for an editor that draws analytic behaviors (zones) over a video snapshot and
 * saves them as an analytic session. Derived classes load the session, create new zones, supply
 * dialog texts and do the save; this class turns designer commands for new, delete, drag, move and
 * select into edits of the session's behavior list. Each edit sets _cachedIsDirty, which the save
 * command's CanExecute reads. Selection flows both ways between the designer's item list and
 * SelectedAnalyticBehavior, and two flags stop each side from echoing the other. The snapshot sets
 * the designer's coordinate space, and an IVideoHelper moves between live and recorded video,
 * setting TimeStamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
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
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
	public abstract class ObjectEditorViewModelBase : CommonViewModelBase, ITimeJumpBarViewModel
	{
		protected readonly IClientServiceRouter                  _clientServiceRouter;
		protected readonly IGlobalWindowManager                  _globalWindowManager;
		protected readonly ICanConfig                            _device;
		protected readonly IVideoHelper                          _videoHelper;
		/// <summary>
		/// Baseline that GetIsDirty compares AnalyticSession against; a null baseline with a loaded
		/// session counts as dirty.
		/// </summary>
		protected          AnalyticSessionModel                  _originalAnalyticSession;
		private            AnalyticSessionModel                  _analyticSession;
		private            AnalyticBehaviorModel                 _selectedAnalyticBehavior;
		protected          DeviceSettingGroupModel               _settingGroup;
		private            DrareDorDataSourceModel             _dataSource;
		private            IList                                 _selectedAnalyticBehaviors;
		/// <summary>
		/// Starts at 2048 so the designer has a width before any snapshot arrives; the first
		/// non-null snapshot replaces it with its pixel width.
		/// </summary>
		private            int                                   _designerXResolution = DEFAULT_XRESOLUTION;
		private            int                                   _designerYResolution;
		private            double                                _scaleFactor = 1;
		private            double                                _aspectRatio;
		/// <summary>
		/// While true, a change of SelectedAnalyticBehavior does not rewrite every behavior's
		/// IsSelected flag, because the designer already set those flags.
		/// </summary>
		private            bool                                  _ignoreSelectionSync;
		private            DateTime?                             _timeStamp;
		private            bool                                  _showSpinner;
		private            BitmapSource                          _snapshot;
		private            bool                                  _jumpToTimePopupIsOpen;
		private            string                                _errorMessage;
		/// <summary>
		/// Null means "work it out from the sessions"; true means a designer edit happened.
		/// Replacing AnalyticSession resets it to null.
		/// </summary>
		protected          bool?                                 _cachedIsDirty;
		private            bool                                  _isSaveInProgress;
		/// <summary>
		/// Set while SelectItems writes IsSelected flags, so any SelectionChangedCommand raised
		/// meanwhile is dropped rather than fed back into the selection.
		/// </summary>
		private            bool                                  _ignoreSelectionChangedCommand;
		private            bool                                  _isTimeJumpAllowed;
		private            ZoneNameValidationResult              _isSelectedZoneNameValid;
		private            string                                _selectedZoneName;
		protected abstract string JumpFailedTitle { get; }
		protected abstract string JumpFailedMessage { get; }
		internal abstract   string VideoNotAvailableMessage { get; }
		protected abstract  string DeleteObjectSingleMessage { get; }
		protected abstract  string DeleteObjectPluralMessage { get; }
		protected abstract  string DeleteObjectTitle { get; }

		public ObjectEditorViewModelBase(
			IGlobalWindowManager windowMgr, IClientServiceRouter clientServiceRouter, 
			DeviceSettingGroupModel settingGroup, JumpToPopupViewModel jumpToPopupViewModel,
			IDispatcher dispatcher, IVideoHelper videoHelper, ICanConfig device = null)
		{
			_clientServiceRouter   = clientServiceRouter;
			_globalWindowManager   = windowMgr;
			_settingGroup          = settingGroup;
			_device                = device;
			_videoHelper           = videoHelper;
			// The commands are built before _videoHelper.Initialize receives this view model, so
			// they already exist by then. The behavior load is started without being awaited.
			SaveSettingsCommand    = new AsyncDelegateCommand<ICloseable>(ExecuteSaveSettingsCommand, CanExecuteSaveSettingsCommand);
			CancelSettingsCommand  = new RelayCommand<ICloseable>(ExecuteCancelSettingsCommand);
			NewItemCommand         = new RelayCommand<Point?>(ExecuteNewItemCommand, CanExecuteNewItemCommand);
			DeleteCommand          = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
			DeletePointCommand     = new RelayCommand<object>(ExecuteDeletePointCommand);
			DeleteItemCommand      = new RelayCommand<object>(ExecuteDeleteItemCommand);
			DragPointCompletedCommand = new RelayCommand<DragPointCompletedRoutedEventArgs>(ExecuteDragPointCompletedCommand);
			UpdateScaleFactorCommand  = new RelayCommand<DependencyPropertyChangedEventArgs>(ExecuteUpdateScaleFactorCommand);
			SelectionChangedCommand = new RelayCommand<ItemsListRoutedEventArgs>(ExecuteSelectionChangedCommand);
			ItemsMovedCommand       = new RelayCommand<ItemsListRoutedEventArgs>(ExecuteItemsMovedCommand);
			SkipBackCommand         = new AsyncDelegateCommand(ExecuteSkipBackCommand, CanExecuteSkipBackCommand);
			GoLiveCommand           = new AsyncDelegateCommand(ExecuteGoLiveCommand, CanExecuteGoLiveCommand);
			JumpToTimeCommand       = new AsyncDelegateCommand<DateTimeEventArgs>(ExecuteJumpToTimeCommand, CanExecuteJumpToTimeCommand);
			CloseJumpToTimeCommand  = new RelayCommand(ExecuteCloseJumpToTimeCommand, CanExecuteCloseJumpToTimeCommand);
			JumpToPopupModel       = jumpToPopupViewModel;
			_videoHelper.Initialize(this, _device);
			LoadAnalyticBehaviorsAsync().RunAsync();
		}
		public override void Cleanup()
		{
			// The video helper is disposed before the base cleanup runs.
			_videoHelper.Dispose();
			base.Cleanup();
		}
		public bool? DialogResult { get; set; }
		public AnalyticSessionModel AnalyticSession
		{
			get => _analyticSession;
			set
			{
				// A new session drops the cached dirty flag, so the next GetIsDirty call compares
				// it with the baseline afresh.
				if (Set(ref _analyticSession, value))
					_cachedIsDirty = null;
			}
		}
		public AnalyticBehaviorModel SelectedAnalyticBehavior
		{
			get => _selectedAnalyticBehavior;
			set
			{
				if (Set(ref _selectedAnalyticBehavior, value))
					OnSelectedAnalyticBehaviorChanged();
			}
		}
		public IList SelectedAnalyticBehaviors
		{
			get => _selectedAnalyticBehaviors;
			private set => Set(ref _selectedAnalyticBehaviors, value);
		}
		public DrareDorDataSourceModel DataSource
		{
			get => _dataSource;
			set => Set(ref _dataSource, value);
		}
		public int DesignerXResolution
		{
			get => _designerXResolution;
			private set
			{
				// A changed width recomputes the height from AspectRatio.
				if (Set(ref _designerXResolution, value))
					UpdateDesignerYResolution();
			}
		}
		public int DesignerYResolution
		{
			get => _designerYResolution;
			private set => Set(ref _designerYResolution, value);
		}	
		public bool GetIsDirty()
		{
			// A designer edit wins outright. A cached false does not short-circuit, so the session
			// comparison still runs.
			if (_cachedIsDirty == true)
				return true;
			if (AnalyticSession == null)
				return false;
			if (AnalyticSession != null && _originalAnalyticSession == null)
				return true;
			// Relies on the session model's Equals to compare the edited session with the
			// baseline.
			return !AnalyticSession.Equals(_originalAnalyticSession);
		}
		public bool ShowSpinner
		{
			get => _showSpinner;
			set => Set(ref _showSpinner, value);
		}
		/// <summary>
		/// Live means no recorded time is set; IsLive has no field of its own.
		/// </summary>
		public bool IsLive => !_timeStamp.HasValue;
		public DateTime? TimeStamp
		{
			get => _timeStamp;
			internal set
			{
				// IsLive is computed from TimeStamp, so its change is raised here.
				if (Set(ref _timeStamp, value))
					NotifyPropertyChanged("IsLive");
			}
		}

		public BitmapSource Snapshot
		{
			get => _snapshot;
			set
			{
				// Checked before Set replaces the field, so only the first non-null snapshot
				// triggers a requery.
				var firstSnapshot = _snapshot == null;
				if (Set(ref _snapshot, value) && value != null)
				{
					// AspectRatio must be set before DesignerXResolution. For a 1920×1080 snapshot
					// the ratio 1.777… gives Y = 2048 / 1.777… = 1152 while X is still the
					// default, then X = 1920 gives Y = 1080.
					AspectRatio           = (double)_snapshot.PixelWidth / _snapshot.PixelHeight;
					DesignerXResolution = _snapshot.PixelWidth;
					if (firstSnapshot)
						CommandManager.InvalidateRequerySuggested();
				}
			}
		}

		public string ErrorMessage { get => _errorMessage; set => Set(ref _errorMessage, value); }

		public bool                  JumpToTimePopupIsOpen { get => _jumpToTimePopupIsOpen; set => Set(ref _jumpToTimePopupIsOpen, value); }
		public JumpToPopupViewModel  JumpToPopupModel      { get; }
		public double                ScaleFactor
		{
			get => _scaleFactor;
			private set
			{
				// Each behavior gets the new scale factor, so shapes follow the designer's zoom.
				if (Set(ref _scaleFactor, value))
					UpdateScaleFactors();
			}
		}

		public double                AspectRatio
		{
			get => _aspectRatio;
			private set
			{
				if (Set(ref _aspectRatio, value))
					UpdateDesignerYResolution();
			}
		}
		internal string              DataSourceId => AnalyticSession?.DataSourceId;
		protected abstract  Task LoadAnalyticBehaviorsAsync();

		protected IList<AnalyticBehaviorModel> AnalyticBehaviors => AnalyticSession?.AnalyticBehaviors;

		protected abstract AnalyticBehaviorModel NewAnalyticBehaviorModel(Point cursorPoint);

		public bool IsSaveInProgress { get => _isSaveInProgress; set => Set(ref _isSaveInProgress, value); }

		public bool IsTimeJumpAllowed { get => _isTimeJumpAllowed; set => Set(ref _isTimeJumpAllowed, value); }

		public ZoneNameValidationResult IsSelectedZoneNameValid
		{
			get => _isSelectedZoneNameValid;
			set
			{
				// The save command's enabled state depends on this result, so WPF is told to query
				// it again.
				if (Set(ref _isSelectedZoneNameValid, value))
					SaveSettingsCommand.RaiseCanExecuteChanged();
			}
		}

		public string                                        SelectedZoneName      { get => _selectedZoneName; set { if (Set(ref _selectedZoneName, value)) SelectedZoneNameChanged(); } }
		public ICommand                              NewItemCommand        { get; }
		public ICommand                              DeleteCommand         { get; }
		public ICommand                              DeletePointCommand    { get; }
		public ICommand                              DeleteItemCommand     { get; }
		public ICommand                              DragPointCompletedCommand { get; }
		public ICommand                              UpdateScaleFactorCommand  { get; }
		public ICommand                              SelectionChangedCommand   { get; }
		public ICommand                              ItemsMovedCommand     { get; }
		public IAsyncCommand                         GoLiveCommand         { get; private set; }
		public IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand     { get; private set; }
		public IAsyncCommand                         SkipBackCommand       { get; private set; }
		public ICommand                              CloseJumpToTimeCommand{ get; private set; }
		public RelayCommand<ICloseable>              SetResolutionCommand  { get; private set; }
		public RelayCommand<ICloseable>              CancelResolutionCommand { get; private set; }

		public IAsyncCommand SaveSettingsCommand { get; private set; }

		public RelayCommand<ICloseable> CancelSettingsCommand { get; private set; }

		protected abstract Task ExecuteSaveSettingsCommand(ICloseable window);

		/// <summary>
		/// Closes the window without saving; derived classes may override this.
		/// </summary>
		protected virtual void ExecuteCancelSettingsCommand(ICloseable window)
		{
			window.Close();
		}

		private bool CanExecuteSaveSettingsCommand(ICloseable window)
		{
			// Blocks a second save while one is running; otherwise the result rests on the
			// zone-name validation result and on GetIsDirty.
			if (IsSaveInProgress)
				return false;
			return IsSelectedZoneNameValid != ZoneNameValidationResult.Valid || GetIsDirty();
		}

		protected virtual void StartVideo(Size imageSize)
		{
			_videoHelper.Start(imageSize);
		}
		private bool CanExecuteGoLiveCommand() => _videoHelper.HasDataSession && !IsLive && !_videoHelper.IsJumping && Snapshot != null;
		private async Task ExecuteGoLiveCommand()
		{
			var currentTimestamp = TimeStamp;
			try
			{
				// Passes null as the target time; the returned value becomes TimeStamp, and IsLive
				// follows from whether it is null. A timeout or any other failure is logged and
				// shown with the jump-failed texts.
				TimeStamp = await _videoHelper.JumpAsync(null).TimeoutAfter(VideoHelper.JUMP_TIMEOUT);
				((GoLiveCommand as AsyncDelegateCommand))?.RaiseCanExecuteChanged();
				(JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
			}
			catch (Exception ex)
			{
				Log.DebugException(ex);
				_globalWindowManager.ShowErrorDialog(JumpFailedTitle, JumpFailedMessage);
			}
		}

		private bool CanExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs) => _videoHelper.HasDataSession && !_videoHelper.IsJumping && Snapshot != null;

		private async Task ExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs)
		{
			var currentTimestamp = TimeStamp;
			try
			{
				// A timeout is reported as a failed jump; any other exception is shown as a "no
				// recordings" message instead.
				TimeStamp = await _videoHelper.JumpAsync(eventArgs.DateTime).TimeoutAfter(VideoHelper.JUMP_TIMEOUT);
				((GoLiveCommand as AsyncDelegateCommand))?.RaiseCanExecuteChanged();
				(JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
			}
			catch (TimeoutException timeoutException)
			{
				Log.DebugException(timeoutException);
				_globalWindowManager.ShowErrorDialog(JumpFailedTitle, JumpFailedMessage);
			}
			catch (Exception ex)
			{
				Log.DebugException(ex);
				_globalWindowManager.ShowErrorDialog(PhoenixStrings.JumpToTimeNoRecordingsTitle, PhoenixStrings.JumpToTimeNoRecordingsMessage);
			}
		}

		/// <summary>
		/// Skips back 30 seconds from the shown time, or from the current UTC time while live. The
		/// date argument does not change the answer, since CanExecuteJumpToTimeCommand ignores it.
		/// </summary>
		private bool CanExecuteSkipBackCommand() => CanExecuteJumpToTimeCommand(new DateTimeEventArgs((TimeStamp ?? DateTime.UtcNow).AddSeconds(-30)));

		private Task ExecuteSkipBackCommand() => ExecuteJumpToTimeCommand(new DateTimeEventArgs((TimeStamp ?? DateTime.UtcNow).AddSeconds(-30)));

		private bool CanExecuteCloseJumpToTimeCommand() => JumpToTimePopupIsOpen;

		private void ExecuteCloseJumpToTimeCommand() => JumpToTimePopupIsOpen = false;

		private static int DEFAULT_XRESOLUTION = 2048;

		private void OnSelectedAnalyticBehaviorChanged()
		{
			if (!_ignoreSelectionSync)
			{
				// Makes the clicked behavior the only selected one in the list, unless the
				// designer itself caused the change.
				AnalyticBehaviors.ForEach(item => item.IsSelected = (item == SelectedAnalyticBehavior));
			}

			// Setting the trimmed name runs validation; when nothing is selected the name is empty
			// and counts as valid.
			SelectedZoneName = SelectedAnalyticBehavior?.Name?.Trim() ?? string.Empty;
		}

		private void ExecuteUpdateScaleFactorCommand(DependencyPropertyChangedEventArgs args)
		{
			ScaleFactor = (double)args.NewValue;
		}

		private bool CanExecuteNewItemCommand(Point? arg) => Snapshot != null;

		private void ExecuteNewItemCommand(Point? cursorPoint) => NewZone(cursorPoint);

		public void NewZone(Point? topLeft = null)
		{
			// With no cursor point the new behavior is placed at (0,0). It is then selected, which
			// syncs selection flags and the name box, and the designer is marked dirty.
			var analyticBehaviorModel = NewAnalyticBehaviorModel(topLeft ?? new Point());
			AnalyticBehaviors?.Add(analyticBehaviorModel);
			SelectedAnalyticBehavior = analyticBehaviorModel;
			DesignerChanged();
		}

		private void ExecuteDragPointCompletedCommand(DragPointCompletedRoutedEventArgs args)
		{
			var movePoint   = args.MovePoint;
			var insertPoint = args.InsertPoint;
			// A moved point takes precedence; an inserted point is handled only when there is no
			// move.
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

		private void ExecuteDeletePointCommand(object args) => DeletePoint(args as ObjectDetectionRelativePoint);
		public void DeletePoint(ObjectDetectionRelativePoint relPoint)
		{
			if (relPoint != null)
			{
				relPoint.Owner.DeletePoint(relPoint);
				DesignerChanged();
			}
		}

		private void ExecuteDeleteItemCommand(object args) => DeleteZone(args as AnalyticBehaviorModel);
		public void DeleteZone(AnalyticBehaviorModel zone)
		{
			if (zone != null)
			{
				// Asks for confirmation first, and clears the selection and marks the designer
				// dirty only when the zone was in the list and was removed.
				if (_globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(DeleteObjectTitle, DeleteObjectSingleMessage, new DialogButtonCancel(), new DialogButtonDefault())) == true)
				{
					if (AnalyticBehaviors.Remove(zone))
					{
						FixSelectionAfterDelete();
						DesignerChanged();
					}
				}
			}
		}

		/// <summary>
		/// Shifts a whole shape so that points past an edge come back onto the designer, keeping
		/// the shape's form. NaN marks an axis with no point out of range. For X values of -10 and
		/// -25 the larger shift, 25, is kept; a point at X = 2100 on a 2048-wide designer gives a
		/// shift of -52.
		/// </summary>
		protected IList<Point> EnsureFullyOnDesigner(IList<Point> points)
		{
			var applyXOffset = Double.NaN;
			var applyYOffset = Double.NaN;
			foreach (var point in points)
			{
				if (point.X < 0)
					applyXOffset = Math.Max(applyXOffset.IfNaN(), -point.X);
				else if (point.X > DesignerXResolution)
					applyXOffset = Math.Min(applyXOffset.IfNaN(), DesignerXResolution - point.X);

				if (point.Y < 0)
					applyYOffset = Math.Max(applyYOffset.IfNaN(), -point.Y);
				else if (point.Y > DesignerYResolution)
					applyYOffset = Math.Min(applyYOffset.IfNaN(), DesignerYResolution - point.Y);
			}

			// When both axes stay NaN, the same list is returned without copying.
			if (Double.IsNaN(applyXOffset) && Double.IsNaN(applyYOffset))
				return points;

			return points.Select(p => OffsetPoint(p, applyXOffset, applyYOffset)).ToList();
		}

		protected Point OffsetPoint(Point point, double xOffset, double yOffset)
		{
			// An axis with no offset keeps the point's coordinate through IfNaN.
			return new Point(point.X + xOffset.IfNaN(), point.Y + yOffset.IfNaN());
		}

		private bool CanExecuteDeleteCommand() => AnalyticBehaviors?.Where(i => i.IsSelected).Any() == true;
		private void ExecuteDeleteCommand()
		{
			var items = AnalyticBehaviors.Where(i => i.IsSelected).ToList();
			if (items.Any())
			{
				// One item uses the single message; e.g. 3 selected items format the plural
				// message with 3.
				var message = items.Count == 1 ? DeleteObjectSingleMessage : String.Format(DeleteObjectPluralMessage, items.Count);
				if (_globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(DeleteObjectTitle, message, new DialogButtonCancel(), new DialogButtonDefault())) == true)
				{
					// The items were copied to a list first, so removing them does not disturb the
					// Where query.
					foreach (var item in items)
						AnalyticBehaviors.Remove(item);
					FixSelectionAfterDelete();
					DesignerChanged();
				}
			}
		}

		private void DesignerChanged()
		{
			// Only the first edit after a reset raises CanExecuteChanged; later edits find the
			// flag already true.
			if (!_cachedIsDirty.HasValue || _cachedIsDirty.Value != true)
			{
				_cachedIsDirty = true;
				SaveSettingsCommand.RaiseCanExecuteChanged();
			}
		}

		private void FixSelectionAfterDelete()
		{
			// After a delete nothing stays selected, so SelectedAnalyticBehavior becomes null.
			SetSelectedAnalyticBehaviors(new List<AnalyticBehaviorModel>());
		}

		private void ExecuteSelectionChangedCommand(ItemsListRoutedEventArgs args)
		{
			if (_ignoreSelectionChangedCommand)

				return;

			// The designer already set the IsSelected flags, so the sync in
			// OnSelectedAnalyticBehaviorChanged is skipped; finally resets the flag even if the
			// update throws.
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
			// A single selected item becomes SelectedAnalyticBehavior; zero or several items leave
			// it null, so the name box edits only one zone at a time.
			if (items.Count == 1)
				SelectedAnalyticBehavior = items[0] as AnalyticBehaviorModel;
			else
				SelectedAnalyticBehavior = null;
		}

		private void ExecuteItemsMovedCommand(ItemsListRoutedEventArgs args)
		{
			DesignerChanged();
		}

		private void UpdateScaleFactors()
		{
			if (AnalyticBehaviors == null)
				return;
			// Iterates over a copy, so the loop does not walk the session's list while each model
			// is updated.
			foreach (var model in AnalyticBehaviors.ToList())
			{
				model.ScaleFactor = ScaleFactor;
			}
		}

		private void UpdateDesignerYResolution()
		{
			// Convert.ToInt32 rounds to the nearest whole number; e.g. 2048 / (16/9) gives 1152. A
			// ratio of zero or less, as before any snapshot, gives a height of 0.
			if (AspectRatio > 0)
				DesignerYResolution = Convert.ToInt32(DesignerXResolution / AspectRatio);
			else
				DesignerYResolution = 0;
		}

		/// <summary>
		/// Writes the fields directly through Set, skipping the property setters, so the Y
		/// resolution is not recomputed from X. The aspect ratio and the resolutions come from the
		/// arguments.
		/// </summary>
		protected void SetDesignerProperties(int designerXResolution, int designerYResolution)
		{
			// If either size is zero or negative, all three fields are left as they were; 1920 and
			// 1080 give an aspect ratio of 1.777….
			if (designerXResolution > 0 && designerYResolution > 0)
			{
				Set(ref _aspectRatio, (double)designerXResolution / designerYResolution, "AspectRatio");
				Set(ref _designerXResolution, designerXResolution, "DesignerXResolution");
				Set(ref _designerYResolution, designerYResolution, "DesignerYResolution");
			}
		}

		internal void SelectItems(IList items)
		{
			_ignoreSelectionSync = true;
			// Both flags are set: the flags written below need no sync from
			// SelectedAnalyticBehavior, and designer echoes of them are ignored.
			_ignoreSelectionChangedCommand = true;
			try
			{
				SetSelectedAnalyticBehaviors(items);
				// Marks every behavior selected exactly when it is in the given list.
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
			// Rebuilds the selection from the behaviors' own IsSelected flags.
			SetSelectedAnalyticBehaviors(AnalyticBehaviors?.Where(ab => ab.IsSelected).ToList());
		}

		private bool UpdateIsSelectedZoneNameValid()
		{
			var result = true;
			var zoneNameValidationResult = ZoneNameValidationResult.Valid;
			if (SelectedAnalyticBehavior != null)
			{
				var selectedZoneName = SelectedZoneName?.Trim();
				if (selectedZoneName.HasValue())
				{
					// The trimmed name is compared with every other zone's name, ignoring case in
					// the current culture; e.g. "Door" clashes with an existing "door" and yields
					// Duplicate.
					result = !AnalyticBehaviors.Any(zone => zone != SelectedAnalyticBehavior && String.Equals(selectedZoneName, zone.Name, StringComparison.CurrentCultureIgnoreCase));
					if (!result)
						zoneNameValidationResult = ZoneNameValidationResult.Duplicate;
				}
				else
				{
					// An empty or whitespace-only name yields Required.
					result = false;
					zoneNameValidationResult = ZoneNameValidationResult.Required;
				}
			}
			// With no selected behavior the result stays Valid and the method returns true.
			IsSelectedZoneNameValid = zoneNameValidationResult;

			return result;
		}

		private void SelectedZoneNameChanged()
		{
			// The trimmed name is written back to the zone only when validation passes, so a
			// duplicate or empty name never reaches the model.
			if (UpdateIsSelectedZoneNameValid())
			{
				if (SelectedAnalyticBehavior != null)
					SelectedAnalyticBehavior.Name = SelectedZoneName?.Trim();
			}

			SaveSettingsCommand.RaiseCanExecuteChanged();
		}
	}
}
