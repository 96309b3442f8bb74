/*
 * Backs the export playlist panel: it holds the playlist of clips, exposes relay commands for
 * deleting, exporting, retrimming and previewing them, and opens one retrim window whose data
 * context is this view model. Adding or deleting clips reruns an asynchronous permission check
 * that sets CanExportPlaylist, and that setter re-raises CanExecuteChanged on the export and
 * preview commands. Opening the retrim window creates a RetrimTabViewModel and disables the parent
 * window's content; the window's Closed handler re-enables it and clears the window, the retrim
 * clip and that view model. Setting IsEnabled registers or unregisters Messenger handlers that
 * refresh clip recording data.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Exports
{
	/// <summary>
	/// Shared by the playlist view and the retrim window. ExportPlaylistView must be set before any
	/// retrim or preview command runs, because ShowRetrimWindow walks up from that view to find the
	/// owner window.
	/// </summary>
	public class ExportViewModel : SeViewModelBase
	{
		private ExportPlaylistModel                           _exportPlaylist;
		private readonly IGlobalWindowManager                 _globalWindowManager;
		private readonly ISecurityManager                     _securityManager;
		private bool                                          _canExportPlaylist;
		/// <summary>
		/// Supplies both the add-export permission check and ExportSerenityManager.
		/// </summary>
		private ExportManager                                 _exportManager;
		/// <summary>
		/// Only assigned through RetrimClip, so the PropertyChanged subscription always follows the
		/// current clip.
		/// </summary>
		private ExportClipModel                               _retrimClip;
		/// <summary>
		/// Set from just before the retrim window is shown until its Closed event; while it is set,
		/// a second retrim window is refused and preview is disabled.
		/// </summary>
		private ExportRetrimWindow                            _exportRetrimWindow;
		private ExportPlaylistView                            _exportPlaylistView;
		private ListBoxItem                                   _retrimListBoxItem;
		private PrimeDockManager                              _primeDockManager;
		private IViewModelFactory                             _viewModelFactory;
		private RetrimTabViewModel                            _retrimTabViewModel;
		private bool                                          _isEnabled;

		/// <summary>
		/// CanExportPlaylist starts false, so the export command stays disabled until
		/// SetCanExportPlaylist has run after clips are added.
		/// </summary>
		public ExportViewModel(IGlobalWindowManager globalWindowManager, ISecurityManager securityManager, ExportManager exportManager, PrimeDockManager primeDockManager, IViewModelFactory viewModelFactory)
		{
			DeleteClipCommand = new RelayCommand<IList>(ExecuteDeleteClipCommand, CanExecuteDeleteClipCommand);
			ExportPlaylistCommand = new RelayCommand(ExecuteExportPlaylistCommand, CanExecuteExportPlaylistCommand);
			RetrimClipCommand = new RelayCommand<object>(ExecuteRetrimClipCommand, CanExecuteRetrimClipCommand);
			ApplyRetrimWindowCommand = new RelayCommand(ExecuteApplyRetrimWindowCommand, CanExecuteApplyRetrimWindowCommand);
			CancelRetrimWindowCommand = new RelayCommand(ExecuteCancelRetrimWindowCommand);
			ApplyRetrimInTimelineCommand = new RelayCommand<ExportClipModel>(ExecuteApplyRetrimInTimelineCommand, CanExecuteApplyRetrimInTimelineCommand);
			CancelRetrimInTimelineCommand = new RelayCommand<ExportClipModel>(ExecuteCancelRetrimInTimelineCommand, CanExecuteCancelRetrimInTimelineCommand);
			NextRetrimClipCommand = new RelayCommand<ExportClipModel>(ExecuteNextRetrimClipCommand, CanExecuteNextRetrimClipCommand);
			PreviousRetrimClipCommand = new RelayCommand<ExportClipModel>(ExecutePreviousRetrimClipCommand, CanExecutePreviousRetrimClipCommand);
			ToggleRetrimModeCommand = new RelayCommand(ExecuteToggleRetrimModeCommand);
			PreviewPlaylistCommand = new RelayCommand<ExportClipModel>(ExecutePreviewPlaylistCommand, CanExecutePreviewPlaylistCommand);
			ClipsRearrangedCommand = new RelayCommand<EventArgs>(ExecuteClipsRearrangedCommand);
			GlobalKeybindingCommand = new KeyBindingCommand<InputGesture>(ExecuteGlobalKeybindingCommand);
			// Every gesture in GlobalKeyGestures.All is bound to this one command, so each reaches
			// ExecuteGlobalKeybindingCommand with the gesture that fired.
			GlobalKeybindingCommand.InputGestures.AddRange(GlobalKeyGestures.All);

			_globalWindowManager = globalWindowManager;
			_securityManager = securityManager;
			_exportManager = exportManager;
			_primeDockManager = primeDockManager;
			_viewModelFactory = viewModelFactory;
		}

		public KeyBindingCommand<InputGesture> GlobalKeybindingCommand { get; private set; }

		private void ExecuteGlobalKeybindingCommand(InputGesture key)
		{
			// Pass configured key bindings upto MainWindowViewModel to pass back down
			Messenger.Default.Send(new GlobalKeybindingCommandMessage(key));
		}

		public RelayCommand<IList> DeleteClipCommand { get; private set; }
		public RelayCommand ExportPlaylistCommand { get; private set; }
		public RelayCommand<object> RetrimClipCommand { get; private set; }
		public RelayCommand ApplyRetrimWindowCommand { get; private set; }
		public RelayCommand CancelRetrimWindowCommand { get; private set; }
		public RelayCommand<ExportClipModel> ApplyRetrimInTimelineCommand { get; private set; }
		public RelayCommand<ExportClipModel> CancelRetrimInTimelineCommand { get; private set; }
		public RelayCommand<ExportClipModel> NextRetrimClipCommand { get; private set; }
		public RelayCommand<ExportClipModel> PreviousRetrimClipCommand { get; private set; }
		public RelayCommand ToggleRetrimModeCommand { get; private set; }
		public RelayCommand<ExportClipModel> PreviewPlaylistCommand { get; private set; }
		public RelayCommand<EventArgs> ClipsRearrangedCommand { get; private set; }

		/// <summary>
		/// Creates the playlist on first use and then empties it. Later calls reuse the same model
		/// instance, so no ExportPlaylist change is raised for them. CheckIsDirty then lets the
		/// owning tab recompute its dirty state.
		/// </summary>
		public void NewPlaylist()
		{
			if (ExportPlaylist == null)
			{
				ExportPlaylist = new ExportPlaylistModel();
			}

			ExportPlaylist.Clear();
			CheckIsDirty();
		}

		public bool CanExportPlaylist
		{
			get { return _canExportPlaylist; }
			set
			{
				Set(ref _canExportPlaylist, value);
				// Set after each change of the clips; MvvmLight 5's RelayCommand is told, the CommandManager does not ask it again.
				ExportPlaylistCommand.RaiseCanExecuteChanged();
				PreviewPlaylistCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Export is allowed only when the clips that have a data source share a single system id
		/// and the export manager grants add-export permission for it. Example: clips from systems
		/// A, A and B give two ids, so export is off. Clips from A and A give one id, and the
		/// permission call decides. Callers do not await this method.
		/// </summary>
		private async Task SetCanExportPlaylist()
		{
			// only support for one system at a time
			var distinctSystemIds = ExportPlaylist.Clips
				.Where(c => c.DataSource != null)
				.Select(c => c.DataSource.SystemId)
				.Distinct()
				.ToList();

			// Zero ids (an empty playlist, or no clip with a data source) and more than one id
			// both disable export.
			if (distinctSystemIds?.Count != 1)
			{
				CanExportPlaylist = false;
				return;
			}

			var systemId = distinctSystemIds.First();

			try
			{
				// If the permission call throws, the catch logs the exception and leaves export
				// disabled, so nothing escapes the task that nobody awaits.
				CanExportPlaylist = await _exportManager.CheckHasAddExportPermission(systemId);

			}
			catch(Exception e)
			{
				Log.DebugException(e);
				CanExportPlaylist = false;
			}
		}


		/// <summary>
		/// Raises the change only when a different instance is assigned.
		/// </summary>
		public ExportPlaylistModel ExportPlaylist
		{
			get { return _exportPlaylist; }
			set
			{
				if (_exportPlaylist != value)
				{
					_exportPlaylist = value;

					NotifyPropertyChanged("ExportPlaylist");
				}
			}
		}

		/// <summary>
		/// Write-only; ShowRetrimWindow walks up the visual tree from this view to find the owner
		/// window.
		/// </summary>
		public ExportPlaylistView ExportPlaylistView
		{
			set { _exportPlaylistView = value; }
		}

		/// <summary>
		/// Does nothing when no tab is attached; otherwise asks the investigation tab to
		/// re-evaluate its dirty state.
		/// </summary>
		private void CheckIsDirty()
		{
			TabViewModel?.CheckIsDirty();
		}

		public Dranetia.Phoenix.UI.Tab.Investigation.InvestigationTabViewModel TabViewModel { get; set; }

		private bool CanExecuteDeleteClipCommand(IList clips)
		{
			return clips != null && clips.Count > 0;
		}

		private void ExecuteDeleteClipCommand(IList clips)
		{
			if (clips == null || clips.Count == 0)
			{
				return;
			}

			// The selection is copied first because removing clips from the playlist can shrink
			// the list the view passed in. Each removed clip is also dropped from the tab's
			// timeline clips when it is there.
			foreach (ExportClipModel clip in clips.Cast<ExportClipModel>().ToList())
			{
				ExportPlaylist.Clips.Remove(clip);

				if (TabViewModel.AllTimelineClips.Contains(clip))
				{
					TabViewModel.AllTimelineClips.Remove(clip);
				}
			}
			// Removal may leave the clips on a single system again, or on none, so the permission
			// check runs again.
			SetCanExportPlaylist().RunAsync();
			CheckIsDirty();
	
		}

		private bool CanExecuteExportPlaylistCommand()
		{
			return (CanExportPlaylist && ExportPlaylist != null && ExportPlaylist.Clips.Count > 0);
		}

		/// <summary>
		/// The start dialog gets the tab's name when it has one, otherwise the localized
		/// untitled-playlist name.
		/// </summary>
		private void ExecuteExportPlaylistCommand()
		{
			String nameToUse = Dranetia.Phoenix.Common.Resources.PhoenixStrings.UntitledExportPlaylistName;

			if (TabViewModel != null && TabViewModel.TabDefinition != null && TabViewModel.TabDefinition.Name.HasValue())
			{
				nameToUse = TabViewModel.TabDefinition.Name;
			}

			var startExportDialogViewModel = new StartExportDialogViewModel(_globalWindowManager, _securityManager, this, nameToUse);
			_globalWindowManager.ShowStartExportDialog(startExportDialogViewModel);
		}

		/// <summary>
		/// Reads through to the export manager on every access rather than caching the value.
		/// </summary>
		public ExportSerenityManager ExportSerenityManager
		{
			get { return _exportManager.ExportSerenityManager; }
		}


		/// <summary>
		/// Wraps the trimmed clip in a new ExportClipModel, appends it and rechecks export
		/// permission. Returns the new clip. Returns null when trimmedClip is null, or when
		/// wrapping or adding throws; the exception is only logged.
		/// </summary>
		public ExportClipModel AddTrimmedClip(TrimmedClipModel trimmedClip)
		{
			if (trimmedClip != null)
			{
				try
				{
					ExportClipModel clip = new ExportClipModel(trimmedClip);
                    ExportPlaylist.Clips.Add(clip);
					SetCanExportPlaylist().RunAsync();
					return clip;
				}
				catch(Exception e)
                {
					Log.DebugException(e);
                }
			}

			return null;
		}

		/// <summary>
		/// Takes either a selection list, of which only the first item is used, or a single clip;
		/// any other object yields null. For a list, the clip's saved start and end are relabelled
		/// as UTC with SpecifyKind, which changes Kind but not the tick value.
		/// CanExecuteRetrimClipCommand also calls this, so the relabelling runs on every
		/// can-execute query too.
		/// </summary>
		private ExportClipModel GetClipFromObject(object source)
		{
			IList clips = source as IList;
			if (clips != null && clips.Count > 0)
			{
				ExportClipModel clip = clips[0] as ExportClipModel;

				clip.SavedStart = DateTime.SpecifyKind(clip.SavedStart, DateTimeKind.Utc);
				clip.SavedEnd = DateTime.SpecifyKind(clip.SavedEnd, DateTimeKind.Utc);


				return clip;
			}

			return source as ExportClipModel;
		}

		private bool CanExecuteRetrimClipCommand(object source)
		{
			return (GetClipFromObject(source) != null);
		}

		/// <summary>
		/// Does nothing while a retrim window is open. A RetrimClip that is already set is kept,
		/// and the window opens on it instead of on the selected clip.
		/// </summary>
		private void ExecuteRetrimClipCommand(object source)
		{
			ExportClipModel clip = GetClipFromObject(source);
			if (clip == null || _exportRetrimWindow != null)
			{
				return;
			}

			if (RetrimClip == null)
			{
				RetrimClip = clip;
			}

			ShowRetrimWindow(ExportRetrimMode.RETRIM);
		}

		private bool CanExecuteApplyRetrimWindowCommand()
		{
			return (RetrimClip != null && RetrimClip.IsDirty);
		}

		/// <summary>
		/// The edit is saved before Close because closing runs the Closed handler from
		/// ShowRetrimWindow, which sets RetrimClip to null.
		/// </summary>
		private void ExecuteApplyRetrimWindowCommand()
		{
			if (RetrimClip != null)
				RetrimClip.SaveEdit();
			CheckIsDirty();
			if (_exportRetrimWindow != null)
				_exportRetrimWindow.Close();
		}

		/// <summary>
		/// The edit is reverted before Close for the same reason: the Closed handler clears
		/// RetrimClip.
		/// </summary>
		private void ExecuteCancelRetrimWindowCommand()
		{
			if (RetrimClip != null)
				RetrimClip.CancelEdit();

			if (_exportRetrimWindow != null)
				_exportRetrimWindow.Close();
		}

		/// <summary>
		/// The timeline commands act on the clip the view passes in, not on RetrimClip, and they
		/// are offered only while that clip has pending edits.
		/// </summary>
		private bool CanExecuteApplyRetrimInTimelineCommand(ExportClipModel clip)
		{
			return (clip != null && clip.IsDirty);
		}

		private void ExecuteApplyRetrimInTimelineCommand(ExportClipModel clip)
		{
			if (clip != null)
				clip.SaveEdit();
			CheckIsDirty();
		}

		private bool CanExecuteCancelRetrimInTimelineCommand(ExportClipModel clip)
		{
			return (clip != null && clip.IsDirty);
		}

		private void ExecuteCancelRetrimInTimelineCommand(ExportClipModel clip)
		{
			if (clip != null)
				clip.CancelEdit();
		}

		private bool CanExecuteNextRetrimClipCommand(ExportClipModel currentClip)
		{
			// Next and previous are offered only in preview mode, only while no clip change is
			// still in progress, and only for the clip currently shown. IsChangingClips is set
			// true here and reset by RetrimTabViewModel once the switch completes.
			if (RetrimTabViewModel != null && RetrimTabViewModel.RetrimMode == ExportRetrimMode.PREVIEW && !RetrimTabViewModel.IsChangingClips && ExportClipModel.IsEquivalent(currentClip, RetrimClip))
			{
				return (GetNextRetrimClip() != null);
			}

			return false;
		}

		/// <summary>
		/// Setting IsChangingClips raises PropertyChanged, and RetrimTabViewModel_PropertyChanged
		/// then re-raises CanExecuteChanged, so Next and Previous turn off before RetrimClip moves
		/// one place forward and is handed to the tab.
		/// </summary>
		private void ExecuteNextRetrimClipCommand(ExportClipModel currentClip)
		{
			RetrimTabViewModel.IsChangingClips = true;
			ExportClipModel clip = GetNextRetrimClip();
			RetrimClip = clip;
			RetrimTabViewModel.RetrimClip = RetrimClip;
		}

		private bool CanExecutePreviousRetrimClipCommand(ExportClipModel currentClip)
		{
			if (RetrimTabViewModel != null && RetrimTabViewModel.RetrimMode == ExportRetrimMode.PREVIEW && !RetrimTabViewModel.IsChangingClips && ExportClipModel.IsEquivalent(currentClip, RetrimClip))
			{
				return (GetPreviousRetrimClip() != null);
			}

			return false;
		}

		private void ExecutePreviousRetrimClipCommand(ExportClipModel currentClip)
		{
			RetrimTabViewModel.IsChangingClips = true;
			ExportClipModel clip = GetPreviousRetrimClip();
			RetrimClip = clip;
			RetrimTabViewModel.RetrimClip = RetrimClip;
		}

		/// <summary>
		/// PREVIEW becomes RETRIM; every other mode becomes PREVIEW.
		/// </summary>
		private void ExecuteToggleRetrimModeCommand()
		{
			if (RetrimTabViewModel != null)
				RetrimTabViewModel.RetrimMode = (RetrimTabViewModel.RetrimMode == ExportRetrimMode.PREVIEW) ? ExportRetrimMode.RETRIM : ExportRetrimMode.PREVIEW;
		}

		/// <summary>
		/// Preview needs at least one clip and no open retrim window; startClip is not inspected.
		/// </summary>
		private bool CanExecutePreviewPlaylistCommand(ExportClipModel startClip)
		{ 
			return (this.ExportPlaylist != null && this.ExportPlaylist.Clips != null && this.ExportPlaylist.Clips.Count > 0 && _exportRetrimWindow == null);
		}

		/// <summary>
		/// Starts at the given clip or, when none is passed, at the first playlist clip, replacing
		/// any earlier RetrimClip.
		/// </summary>
		private void ExecutePreviewPlaylistCommand(ExportClipModel startClip)
		{
			RetrimClip = (startClip != null ? startClip : ExportPlaylist.Clips[0]);
			ShowRetrimWindow(ExportRetrimMode.PREVIEW);
		}

		/// <summary>
		/// Reordering clips can change the tab's dirty state, so it is rechecked.
		/// </summary>
		private void ExecuteClipsRearrangedCommand(EventArgs args)
		{
			CheckIsDirty();
		}

		/// <summary>
		/// Returns null when there is no manager. Otherwise it asks for clips from 30 days ago up
		/// to now in UTC; called at noon UTC, the range begins at noon 30 days earlier. A null
		/// first argument and ClipType.None are passed on unchanged.
		/// </summary>
		internal async Task<IReadOnlyCollection<IClipModel>> GetClips()
		{
			if (ExportSerenityManager == null)
			{
				return null;
			}
			List<IClipModel> clips = new List<IClipModel>();
			DateTime startTime = DateTime.UtcNow.AddDays(-30);
            DateTime stopTime = DateTime.UtcNow;

			var response = await ExportSerenityManager.SendGetClipsRequest(null, startTime, stopTime, ClipType.None);
			clips.AddRange(response);

		

			return clips;
		}

		/// <summary>Apply waits for an edit of the clip (MvvmLight 5's RelayCommand is told).</summary>
		private void RetrimClip_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsDirty")
			{
				ApplyRetrimWindowCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>Next and Previous wait for the clip change to end and follow the preview mode (MvvmLight 5's RelayCommand is told).</summary>
		private void RetrimTabViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsChangingClips" || e.PropertyName == "RetrimMode")
			{
				NextRetrimClipCommand.RaiseCanExecuteChanged();
				PreviousRetrimClipCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Moves the PropertyChanged subscription from the old clip to the new one, so only the
		/// current clip's IsDirty drives Apply. Apply's CanExecuteChanged is re-raised because the
		/// new clip may already be dirty, or may be null.
		/// </summary>
		public ExportClipModel RetrimClip
		{
			get { return _retrimClip; }
			set
			{
				if (_retrimClip != value)
				{
					if (_retrimClip != null)
					{
						_retrimClip.PropertyChanged -= RetrimClip_PropertyChanged;
					}
					_retrimClip = value;
					if (_retrimClip != null)
					{
						_retrimClip.PropertyChanged += RetrimClip_PropertyChanged;
					}
					ApplyRetrimWindowCommand.RaiseCanExecuteChanged();

					NotifyPropertyChanged("RetrimClip");
				}
			}
		}

		public ListBoxItem RetrimListBoxItem
		{
			get { return _retrimListBoxItem; }
			set
			{
				if (_retrimListBoxItem != value)
				{
					_retrimListBoxItem = value;

					NotifyPropertyChanged("RetrimListBoxItem");
				}
			}
		}

		/// <summary>
		/// Returns the parent's dock position only when the parent can dock and
		/// _primeDockManager.IsPrimeHere reports true for it; otherwise returns None.
		/// </summary>
		internal PrimeDockPosition GetPrimeDockPosition(Window parentWindow)
		{
			ICanDockPrime parentDockPrime = parentWindow as ICanDockPrime;
			if (parentDockPrime != null && _primeDockManager.IsPrimeHere(parentDockPrime))
			{
				return parentDockPrime.PrimeDockPosition;
			}

			return PrimeDockPosition.None;
		}

		private void ShowRetrimWindow(ExportRetrimMode retrimMode)
		{
			// Refuses a second window with an exception; the execute methods and the preview
			// can-execute check this field before getting here.
			if (_exportRetrimWindow != null)
			{
				throw new Exception("ExportRetrimWindow instance already exists.");
			}

			// Without a parent window, no retrim view model or window is created, and RetrimClip
			// stays as its caller set it.
			Window parentWindow = _exportPlaylistView.FindVisualParent<Window>();
			if (parentWindow == null)
			{
				Log.Warn("Error locating parent window.");
				return;
			}

			// The new view model gets a dispatcher for the parent window's thread.
			RetrimTabViewModel = _viewModelFactory.CreateRetrimTabViewModel(this, new ApplicationDispatcher(parentWindow.Dispatcher));

			// The disposable from StartSuspendCommands spans setting the mode and clip, building
			// the window and showing it, and ends when the using block exits.
			using (RetrimTabViewModel.CurrentSyncPlaybackManager.StartSuspendCommands())
			{
				RetrimTabViewModel.RetrimMode = retrimMode;
				RetrimTabViewModel.RetrimClip = RetrimClip;

				_exportRetrimWindow = new ExportRetrimWindow();
				_exportRetrimWindow.Owner = parentWindow;
				// The window binds to this view model, so its buttons reach these commands and
				// RetrimTabViewModel.
				_exportRetrimWindow.DataContext = this;
				_exportRetrimWindow.PrimeDockPosition = GetPrimeDockPosition(parentWindow);
				// Teardown order matters: the field is cleared first, so retrim and preview can
				// run again. Clearing RetrimClip removes its IsDirty subscription. Nulling
				// RetrimTabViewModel after Cleanup removes its PropertyChanged handler.
				_exportRetrimWindow.Closed += (s, e) =>
				{
					if (parentWindow != null)
					{
						FrameworkElement parentWindowElement = parentWindow.Content as FrameworkElement;
						if (parentWindowElement != null)
						{
							parentWindowElement.IsEnabled = true;
						}
					}

					_exportRetrimWindow.DataContext = null;
					_exportRetrimWindow = null;
					RetrimClip = null;
					RetrimTabViewModel.Cleanup();
					RetrimTabViewModel = null;
				};

				// The new window is registered with the global window manager before it is shown.
				_globalWindowManager.RegisterWindow(_exportRetrimWindow);


				// The parent's content is disabled instead of using ShowDialog, so Show returns at
				// once and the using block ends; the Closed handler re-enables it.
				if (parentWindow != null)
				{
					FrameworkElement parentWindowElement = parentWindow.Content as FrameworkElement;
					if (parentWindowElement != null)
					{
						parentWindowElement.IsEnabled = false;
					}
				}
				_exportRetrimWindow.Show();
			}
		}

		/// <summary>
		/// Example: with three clips and RetrimClip at index 1, returns the clip at index 2. At
		/// index 2, returns null. If RetrimClip is not in the playlist, IndexOf gives -1 and the
		/// result is null.
		/// </summary>
		public ExportClipModel GetNextRetrimClip()
		{
			if (RetrimClip == null || ExportPlaylist == null || ExportPlaylist.Clips == null)
			{
				return null;
			}

			int index = ExportPlaylist.Clips.IndexOf(RetrimClip);
			if (index >= 0)
			{
				index++;
				if (index < ExportPlaylist.Clips.Count)
				{
					return ExportPlaylist.Clips[index];
				}
			}

			return null;
		}

		public ExportClipModel GetPreviousRetrimClip()
		{
			if (RetrimClip == null || ExportPlaylist == null || ExportPlaylist.Clips == null)
			{
				return null;
			}

			int index = ExportPlaylist.Clips.IndexOf(RetrimClip);
			// Post-decrement: the test uses the original index and the lookup uses the lowered
			// one. Index 2 returns the clip at 1. Index 0 and -1 (not found) both fail the test
			// and give null.
			if (index-- > 0)
			{
				return ExportPlaylist.Clips[index];
			}

			return null;
		}

		/// <summary>
		/// The subscription moves with the value, so Next and Previous follow only the current
		/// retrim tab's IsChangingClips and RetrimMode.
		/// </summary>
		public RetrimTabViewModel RetrimTabViewModel
		{
			get { return _retrimTabViewModel; }
			set
			{
				if (_retrimTabViewModel != value)
				{
					if (_retrimTabViewModel != null)
					{
						_retrimTabViewModel.PropertyChanged -= RetrimTabViewModel_PropertyChanged;
					}
					_retrimTabViewModel = value;
					if (_retrimTabViewModel != null)
					{
						_retrimTabViewModel.PropertyChanged += RetrimTabViewModel_PropertyChanged;
					}

					NotifyPropertyChanged("RetrimTabViewModel");
				}
			}
		}

		/// <summary>
		/// After a reconnection, clips that lack recording data ask for it again.
		/// </summary>
		private void ConnectionReestablishedMessageReceived(ConnectionReestablishedMessage msg)
		{
			RefreshExportClipsSerData();
		}

		/// <summary>
		/// Updated recording data reruns the permission check without awaiting it.
		/// </summary>
		private void ExportClipsSerDataUpdatedMessageReceived(ExportClipsSerDataUpdatedMessage msg)
		{
			SetCanExportPlaylist();
		}

		/// <summary>
		/// Enabling registers both message handlers and refreshes at once. Disabling calls
		/// Unregister(this), which removes every Messenger registration this instance holds.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				if (_isEnabled != value)
				{
					_isEnabled = value;
					if (_isEnabled)
					{
						Messenger.Default.Register<ConnectionReestablishedMessage>(this, ConnectionReestablishedMessageReceived);
						Messenger.Default.Register<ExportClipsSerDataUpdatedMessage>(this, ExportClipsSerDataUpdatedMessageReceived);
						RefreshExportClipsSerData();
					}
					else
					{
						Messenger.Default.Unregister(this);
					}

					NotifyPropertyChanged("IsEnabled");
				}
			}
		}

		/// <summary>
		/// Asks for fresh data only for clips whose SerData is missing or reports no recording
		/// available; clips that already have a recording are skipped. The loop runs over a copy,
		/// so it stays valid if handlers change the playlist.
		/// </summary>
		public void RefreshExportClipsSerData()
		{
			if(_exportPlaylist != null)
			{
				foreach (ExportClipModel playlistClip in _exportPlaylist.Clips.ToList())
				{
					if(playlistClip.SerData == null || (!playlistClip.SerData.IsRecordingAvailable))
					{
						playlistClip.SendUpdateExportClipSerDataMessage();
					}
				}
			}
		}
	}
}
