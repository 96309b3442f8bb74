/*
 * Edits a single analytic session in a dialog, keeping only its zone behaviors.
 * LoadAnalyticBehaviorsAsync takes a clone of the session from the setting group, or fetches it
 * from the service, and removes every non-zone behavior. It then keeps a second clone as the
 * baseline and sets up the designer size, data source and video. New zones are built as squares
 * around the cursor. Saving rejects invalid polygons, sends the session back through the client
 * service router and closes the window only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Serenity.Enums;
using Analytics = Dranetia.Phoenix.Common.Analytics;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
    public class ObjectInZoneEditorWindowViewModel : ObjectEditorViewModelBase<IAnalyticSession>
    {
        public ObjectInZoneEditorWindowViewModel(
            IGlobalWindowManager windowMgr, 
            IClientServiceRouter clientServiceRouter, 
            DeviceSettingGroupModel settingGroup, 
            JumpToPopupViewModel jumpToPopupViewModel, 
            IVideoHelper videoHelper)
            : base(windowMgr, clientServiceRouter, settingGroup, jumpToPopupViewModel, videoHelper)
        {
        }

        /// <summary>
        /// Fixed severity range of 1 to 10; sensitivity bounds come from the behavior model
        /// constants.
        /// </summary>
        public int MaxSeverity => 10;
        public int MinSeverity => 1;

        public int MaxSensitivity => AnalyticBehaviorModel.MAX_SENSITIVITY;
        public int MinSensitivity => AnalyticBehaviorModel.MIN_SENSITIVITY;

        protected override string JumpFailedTitle => PhoenixStrings.EditObjectInZoneJumpFailedTitle;
        protected override string JumpFailedMessage => PhoenixStrings.EditObjectInZoneJumpFailedMessage;
        public override string VideoNotAvailableMessage => PhoenixStrings.EditObjectInZoneVideoNotAvailable;
        protected override string DeleteObjectSingleMessage => PhoenixStrings.ObjectInZoneDeleteZoneMessage;
        protected override string DeleteObjectPluralMessage => PhoenixStrings.ObjectInZoneDeleteZonesMessage;
        protected override string DeleteObjectTitle => PhoenixStrings.ObjectInZoneDeleteZonesTitle;

        /// <summary>
        /// A second call while a save is running is ignored; if nothing has changed, the window
        /// simply closes without a request.
        /// </summary>
        protected override async Task ExecuteSaveSettingsCommand(ICloseable window)
        {
            if (IsSaveInProgress)
            {
                return;
            }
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
                    // Any zone whose IsValidShape is false blocks the whole save, and no request
                    // is sent.
                    var invalidPolygons = AnalyticSession.AnalyticBehaviors.OfType<ZoneAnalyticBehaviorModel>()
                        .Where(ab => !ab.IsValidShape).ToList();
                    if (invalidPolygons?.Count > 0)
                    {
                        _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditObjectInZoneSaveFailedTitle, PhoenixStrings.ObjectInZoneCannotSaveInvalidPolygons);
                        // Selects exactly the invalid zones and deselects every other behavior, so
                        // the user sees which ones need fixing.
                        AnalyticSession.AnalyticBehaviors.ForEach(ab => ab.IsSelected = invalidPolygons.Contains(ab));
                        (window as IHaveDesigner)?.FocusDesigner();
                        // This return still runs the finally block and skips the generic
                        // save-failed dialog below.
                        return;
                    }
                }

                // Writes the current designer size into the session; the load step reads these
                // same fields back into SetDesignerProperties and StartVideo.
                AnalyticSession.DesignerXResolution = DesignerXResolution;
                AnalyticSession.DesignerYResolution = DesignerYResolution;

                // ConfigureAwait(true) resumes on the UI context, which the window close and the
                // dialogs after this need.
                success = await _clientServiceRouter.EditAnalyticSession(AnalyticSession, AnalyticBehaviorType.ZONE).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // An exception leaves success false, so the user still gets the generic failure
                // dialog.
                Dranetia.Phoenix.Common.Logging.Log.DebugException(ex);
            }
            finally
            {
                IsSaveInProgress = false;
            }
            
            if (success)
            {
                DialogResult = true;
                window.Close();
            }
            else
            {
                _globalWindowManager.ShowErrorDialog(PhoenixStrings.EditObjectInZoneSaveFailedTitle, PhoenixStrings.EditObjectInZoneSaveFailedMessage);
            }
        }

        protected override async Task LoadAnalyticBehaviorsAsync()
        {
            // Drops any cached dirty result left from an earlier load.
            _cachedIsDirty = null;
            
            if (_settingGroup is ObjectInZoneSettingGroupModel objInZoneSettingGroup)
            {
                // Takes a clone of the first session held by the setting group; a null or empty
                // list leaves AnalyticSession null.
                AnalyticSession = objInZoneSettingGroup.AnalyticSessions?.FirstOrDefault()?.Clone();
            }
            else
            {
                // Any other group type passes its RawData to the service to look up the session.
                AnalyticSession = await _clientServiceRouter.GetAnalyticSessionAsync(_settingGroup.RawData).ConfigureAwait(true);
            }

            if (AnalyticSession?.AnalyticBehaviors != null)
            {
                // Iterates over a ToList snapshot because behaviors are removed from the live
                // collection inside the loop.
                foreach (var analyticBehavior in AnalyticSession.AnalyticBehaviors.ToList())
                {
                    if (analyticBehavior.ObjectShapeType.ToAnalyticBehaviorType() != AnalyticBehaviorType.ZONE)
                    {
                        AnalyticSession.AnalyticBehaviors.Remove(analyticBehavior);
                    }
                }
            }

            // The baseline is taken after filtering, so it holds the same zone-only set the editor
            // starts with.
            _originalAnalyticSession = AnalyticSession?.Clone();

            // With no session, the designer, data source and video all stay unset.
            if (AnalyticSession == null)
            {
                return;
            }

            SetDesignerProperties(AnalyticSession.DesignerXResolution, AnalyticSession.DesignerYResolution);
            DataSource = await _clientServiceRouter.GetDataSource(DataSourceId).ConfigureAwait(true);
            // Selects the first zone, or none if the session has no zones.
            SelectedAnalyticBehavior = AnalyticSession.AnalyticBehaviors.FirstOrDefault();
            StartVideo(new Size(AnalyticSession.DesignerXResolution, AnalyticSession.DesignerYResolution));
        }

        /// <summary>
        /// Builds a square of 100 display pixels around the cursor, in designer coordinates. For
        /// example, ScaleFactor 2 and cursor (300, 200) give offset 25 and centre (150, 100), with
        /// corners from (125, 75) to (175, 125).
        /// </summary>
        protected override AnalyticBehaviorModel NewAnalyticBehaviorModel(Point cursorPoint, ObjectShapeType shapeType, ObjectDetectionType objectDetectionType)
        {
            var offset = 50 / ScaleFactor;
            var p = new Point(cursorPoint.X / ScaleFactor, cursorPoint.Y / ScaleFactor);

            IList<Point> points = new List<Point>
            {
                OffsetPoint(p, -offset, -offset),
                OffsetPoint(p, offset, -offset),
                OffsetPoint(p, offset, offset),
                OffsetPoint(p, -offset, offset)
            };
            points = EnsureFullyOnDesigner(points);
            // The default name is made unique against the names of the current behaviors; a null
            // behavior list passes null to GetUniqueName.
            return new ZoneAnalyticBehaviorModel(points, ObjectDetectionType.ZONE, ScaleFactor)
            {
                Name = PhoenixStrings.ObjectInZoneNewZoneName.GetUniqueName(AnalyticBehaviors?.Select(ab => ab.Name).ToList())
            };
        }
    }
}
