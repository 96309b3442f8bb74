/*
 * Edits the object-counter behaviors of one analytic session, building on
 * ObjectEditorViewModelBase for the designer scaling, video and dirty check used here.
 * LoadAnalyticBehaviorsAsync gets the session either as a clone from the setting group or from the
 * service router. It then removes every behavior that is not an object counter and snapshots the
 * result as the original. After that it sets up the designer, data source, selection and video.
 * ExecuteSaveSettingsCommand closes without saving when nothing changed, refuses to save while any
 * counter shape is invalid, and otherwise sends the session to the router.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.Common.Analytics;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    public class ObjectCounterEditorWindowViewModel : ObjectEditorViewModelBase
    {
        /// <summary>
        /// New counters start as two-point lines; see NewAnalyticBehaviorModel.
        /// </summary>
        private static readonly ObjectShapeType DEFAULT_OBJECT_SHAPE_TYPE = ObjectShapeType.Line;

        /// <summary>
        /// Shape choices offered for binding, in the order Polygon then Line.
        /// </summary>
        private static readonly ReadOnlyCollection<ObjectShapeType> OBJECT_SHAPE_TYPE_ITEMS =
            new ReadOnlyCollection<ObjectShapeType>(new List<ObjectShapeType> { ObjectShapeType.Polygon, ObjectShapeType.Line });

        /// <summary>
        /// Display filters for object classes; only vehicles are shown at first.
        /// </summary>
        private bool _isShowPeople = false;
        private bool _isShowCyclists = false;
        private bool _isShowVehicles = true;

        public ObjectCounterEditorWindowViewModel(IGlobalWindowManager windowMgr
            , IClientServiceRouter clientServiceRouter
            , DeviceSettingGroupModel settingGroup
            , JumpToPopupViewModel jumpToPopupViewModel
            , IDispatcher dispatcher
            , IVideoHelper videoHelper)
            : base(windowMgr, clientServiceRouter, settingGroup, jumpToPopupViewModel, dispatcher, videoHelper, null)
        {
        }

        public ReadOnlyCollection<ObjectShapeType> ObjectShapeTypeItems => OBJECT_SHAPE_TYPE_ITEMS;

        public bool IsShowPeople
        {
            get { return _isShowPeople; }
            set { Set(ref _isShowPeople, value); }
        }

        public bool IsShowVehicles
        {
            get { return _isShowVehicles; }
            set { Set(ref _isShowVehicles, value); }
        }

        public bool IsShowCyclists
        {
            get { return _isShowCyclists; }
            set { Set(ref _isShowCyclists, value); }
        }

        protected override string JumpFailedTitle => PhoenixStrings.EditObjectCounterJumpFailedTitle;
        protected override string JumpFailedMessage => PhoenixStrings.EditObjectCounterJumpFailedMessage;

        protected override string VideoNotAvailableMessage => PhoenixStrings.EditObjectCounterVideoNotAvailable;

        protected override string DeleteObjectSingleMessage => PhoenixStrings.ObjectCounterDeleteCounterMessage;

        protected override string DeleteObjectPluralMessage => PhoenixStrings.ObjectCounterDeleteCountersMessage;

        protected override string DeleteObjectTitle => PhoenixStrings.ObjectCounterDeleteCountersTitle;

        protected override async Task ExecuteSaveSettingsCommand(ICloseable window)
        {
            // A save command issued while another save is still awaiting the router is ignored.
            if (IsSaveInProgress)
            {
                return;
            }

            // An unchanged session closes the window without contacting the service, leaving
            // DialogResult unset.
            if (!GetIsDirty())
            {
                window.Close();
                return;
            }

            var success = false;

            IsSaveInProgress = true;

            try
            {
                if (AnalyticSession.AnalyticBehaviors != null)
                {
                    // Only CounterAnalyticBehaviorModel instances are checked for a valid shape.
                    var invalidPolygons = AnalyticSession.AnalyticBehaviors
                        .OfType<CounterAnalyticBehaviorModel>()
                        .Where(ab => !ab.IsValidShape).ToList();

                    if (invalidPolygons?.Count > 0)
                    {
                        _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditObjectCounterSaveFailedTitle,
                            PhoenixStrings.ObjectCounterCannotSaveInvalidCounters);

                        // Selects exactly the invalid counters and deselects every other behavior,
                        // so the user sees what to fix. The return below still runs the finally
                        // block, and it skips the generic save-failed dialog.
                        AnalyticSession.AnalyticBehaviors.ForEach(ab => ab.IsSelected = invalidPolygons.Contains(ab));

                        (window as IHaveDesigner)?.FocusDesigner();
                        return;
                    }
                }

                // Copies the designer's current resolution into the session before it is sent.
                AnalyticSession.DesignerXResolution = DesignerXResolution;
                AnalyticSession.DesignerYResolution = DesignerYResolution;

                success = await _clientServiceRouter.EditAnalyticSession(AnalyticSession, AnalyticBehaviorType.ObjectCounter);
            }
            catch (Exception e)
            {
                // The exception is only logged; success stays false, so the save-failed dialog
                // below is shown.
                Log.DebugException(e);
            }
            finally
            {
                IsSaveInProgress = false;
            }

            if (success)
            {
                // DialogResult is set to true only after the router reports a successful save.
                DialogResult = true;
                window.Close();
            }
            else
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditObjectCounterSaveFailedTitle,
                    PhoenixStrings.EditObjectCounterSaveFailedMessage);
            }
        }

        protected override async Task LoadAnalyticBehaviorsAsync()
        {
            // Clears the cached dirty result so it is worked out again against the original taken
            // below.
            _cachedIsDirty = null;

            if (_settingGroup is ObjectCounterSettingGroupModel model)
            {
                // Only the first session of the group is used, and it is cloned so edits leave the
                // group's copy untouched; with no sessions this yields null.
                AnalyticSession = model.AnalyticSessions?.FirstOrDefault()?.Clone();
            }
            else
            {
                AnalyticSession = await _clientServiceRouter.GetAnalyticSessionAsync(_settingGroup.RawData);
            }

            if (AnalyticSession?.AnalyticBehaviors != null)
            {
                // Iterates over a copy so Remove can change the live collection during the loop.
                foreach (var behavior in AnalyticSession.AnalyticBehaviors.ToList())
                {
                    // Remove unsupported behaviors.
                    if (behavior.GetBehaviorType() != AnalyticBehaviorType.ObjectCounter)
                    {
                        AnalyticSession.AnalyticBehaviors.Remove(behavior);
                    }
                }
            }

            // The snapshot is taken after filtering, so the removed unsupported behaviors are
            // already part of the baseline.
            _originalAnalyticSession = AnalyticSession?.Clone();

            // Without a session, the designer, data source and video are never set up.
            if (AnalyticSession == null)
            {
                return;
            }

            SetDesignerProperties(AnalyticSession.DesignerXResolution, AnalyticSession.DesignerYResolution);

            DataSource = await _clientServiceRouter.GetDataSource(DataSourceId);

            SelectedAnalyticBehavior = AnalyticSession.AnalyticBehaviors?.FirstOrDefault();

            StartVideo(new Size(AnalyticSession.DesignerXResolution, AnalyticSession.DesignerYResolution));
        }

        #region Analytic Behavior Creation

        protected override AnalyticBehaviorModel NewAnalyticBehaviorModel(Point cursorPoint)
        {
            // Converts a 20-pixel screen offset into unscaled designer units. For example, with
            // ScaleFactor 2 and a cursor at (300,200), the scaled point is (150,100) and the
            // offset is 10. That gives points (140,90) and (140,110): a vertical line to the left
            // of the cursor, 40 pixels long on screen.
            var offset = 20d / ScaleFactor;
            var scaledDownPoint = new Point(cursorPoint.X / ScaleFactor, cursorPoint.Y / ScaleFactor);
            IList<Point> points = new List<Point>();
            points.Add(OffsetPoint(scaledDownPoint, -offset, -offset));
            points.Add(OffsetPoint(scaledDownPoint, -offset, offset));
            // The points are passed through the base EnsureFullyOnDesigner before the behavior is
            // built.
            points = EnsureFullyOnDesigner(points);

            // The default counter name is made unique against the names of the existing behaviors,
            // and the new counter has no intersection area.
            var newBehavior = new CounterAnalyticBehaviorModel(points, DEFAULT_OBJECT_SHAPE_TYPE, ScaleFactor)
            {
                Name = PhoenixStrings.ObjectCounterNewCounterName.GetUniqueName(AnalyticBehaviors?.Select(ab => ab.Name).ToList()),
                IntersectionArea = null
            };

            return newBehavior;
        }

        #endregion
    }
}
