/*
 * Adapts a video cell view model for the cell's context menu. It exposes the cell's rotation,
 * overlay toggles, stream error, playback state and tab details as members that read or write
 * straight through to the cell. The constructor registers PropertyObserver handlers. When the cell
 * raises a change for a watched property, this object raises the matching change under its own
 * name, so menu bindings stay current. Overlay setters write to the cell, and the cell's resulting
 * notification comes back through those handlers. The stream error is relayed only when its value
 * differs from the last one raised.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    public class CellContextMenuHelper : ObservableObject, ICellContextMenuHelper
    {
        private PropertyObserver<VideoCellViewModelBase> _videoCellVmObserver;

        /// <summary>
        /// Last stream error raised to listeners. It starts at the enum default, so a first error
        /// equal to that default raises nothing.
        /// </summary>
        private StreamError _lastValue;

        public CellContextMenuHelper(VideoCellViewModelBase videoCellViewModel)
        {
            VideoCellViewModel = videoCellViewModel;

            _videoCellVmObserver = new PropertyObserver<VideoCellViewModelBase>(videoCellViewModel);

            _videoCellVmObserver.RegisterHandler(cell => cell.VideoRotation, cell => RaisePropertyChanged(() => VideoRotation));
            
            _videoCellVmObserver.RegisterHandler(cell => cell.StreamErrorMessage,
                cell =>
                {                    
                    // StreamErrorMessage can change without its error value changing. For example,
                    // a new message carrying the same error leaves StreamError equal to
                    // _lastValue, so no notification is raised.
                    if (StreamError != _lastValue)
                    {
                        _lastValue = StreamError;
                        RaisePropertyChanged(() => StreamError);
                    }
                });
            
            _videoCellVmObserver.RegisterHandler(cell => cell.ShowSimpleMotionOverlay, cell => RaisePropertyChanged(() => ShowSimpleMotionOverlay));
            
            _videoCellVmObserver.RegisterHandler(cell => cell.ShowAnalyticsDrawingDataOverlay, cell => RaisePropertyChanged(() => ShowAnalyticsDrawingDataOverlay));
            
            _videoCellVmObserver.RegisterHandler(cell => cell.ShowLatencyMeasurementTool, cell => RaisePropertyChanged(() => ShowLatencyMeasurementTool));
            
            _videoCellVmObserver.RegisterHandler(cell => cell.ShowVideoStatsOverlay, cell => RaisePropertyChanged(() => ShowVideoStatsOverlay)); 

        }

        public VideoCellViewModelBase VideoCellViewModel { get; private set; }

        public CameraPtzStatus GetStatus()
        {
            return VideoCellViewModel.Status;
        }

        public void ExceptionCellNotificationConverter(Exception ex)
        {
            VideoCellViewModel.ExceptionCellNotificationConverter(ex);
        }

        public Dranetia.Serenity.Interfaces.Custom.ISerPlaybackState GetPlaybackState()
        {
            // Each link is null-conditional, so a missing cell, playback helper or current
            // playback manager yields null instead of throwing.
            return VideoCellViewModel?.CellPlaybackHelper?.GetCurrentPlaybackManager()?.GetPlaybackState();
        }
        public bool IsImmersive => VideoCellViewModel?.DataSource?.DeviceInfo?.IsImmersive ?? false;

        /// <summary>
        /// Read-only here; rotation is changed through SetRotate.
        /// </summary>
        public VideoRotation VideoRotation => VideoCellViewModel.VideoRotation;

        public bool ShowSimpleMotionOverlay
        {
            get => VideoCellViewModel.ShowSimpleMotionOverlay;
            set => VideoCellViewModel.ShowSimpleMotionOverlay = value;
        }

        public bool ShowAnalyticsDrawingDataOverlay
        {
            get => VideoCellViewModel.ShowAnalyticsDrawingDataOverlay;
            set => VideoCellViewModel.ShowAnalyticsDrawingDataOverlay = value;
        }

        public bool ShowLatencyMeasurementTool
        {
            get => VideoCellViewModel.ShowLatencyMeasurementTool;
            set => VideoCellViewModel.ShowLatencyMeasurementTool = value;
        }

        public StreamError StreamError => VideoCellViewModel.StreamErrorMessage.StreamError;

        public bool IsPixelSearchEnabled => VideoCellViewModel.PixelSearchViewModel.IsEnabled;

        /// <summary>
        /// Falls back to the default tab type when the cell has no parent tab or the tab has no
        /// definition.
        /// </summary>
        public Dranetia.Serenity.Interfaces.Custom.TabType ParentTabType => VideoCellViewModel.ParentTabViewModel?.TabDefinition?.TabType ?? default(Dranetia.Serenity.Interfaces.Custom.TabType);

        public bool IsInSyncGroup => VideoCellViewModel.IsInSyncGroup;

        public ICellParentTabViewModel ParentTabViewModel => VideoCellViewModel.ParentTabViewModel;

        public void SetRotate(VideoRotation rotation)
        {
            // A missing TucsonController is only logged. The rotation is still sent to the PTZ
            // controller and stored on the cell, and the observer relays that change as a
            // VideoRotation notification.
            if (VideoCellViewModel.TucsonController == null)
            {
                Dranetia.Phoenix.Common.Logging.Log.Warn("Could not rotate, TucsonController is null");
            }
            VideoCellViewModel.TucsonController?.Rotate(rotation);
            VideoCellViewModel.CellPtzHelper.PtzController.Rotate(rotation);
            VideoCellViewModel.VideoRotation = rotation;
        }

        public void ShowCellCallUpDialog(CallUpDialogMode mode)
        {
            VideoCellViewModel.ShowCellCallUpDialog(Key.None, mode);
        }

        public bool ShowVideoStatsOverlay
        {
            get => VideoCellViewModel.ShowVideoStatsOverlay;
            set => VideoCellViewModel.ShowVideoStatsOverlay = value;
        }
    }
}
