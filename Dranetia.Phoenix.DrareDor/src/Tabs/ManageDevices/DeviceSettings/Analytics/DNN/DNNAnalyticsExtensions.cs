/*
 * Converts analytic rule configurations between the designer's model objects and two device-side
 * shapes: the Draredor protobuf messages and the Serenity interfaces. On the way in, each rule is
 * sent by its analytic type to a zone, wrong-way or counter builder. A shared fill helper then
 * copies name, id, enabled state and severity. Rules are also grouped by PTZ preset into preset
 * models that carry a minimum confidence. On the way out, the Draredor path rebuilds one complete
 * request from the session. The Serenity path splits the session into in-place updates of existing
 * configs and behaviors, each flagged dirty or not, plus new configs and behaviors. Every split is
 * matched to a config by preset name through FindSerAnalyticConfigByPreset.
 */
using Google.Protobuf.Collections;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.ShapeModels;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.NumericExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Exceptions;
using Dranetia.Phoenix.DrareDor.Exceptions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DetectionLine = Draredor.Line;
using Size = Draredor.Resolution;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN
{
    /// <summary>
    /// Stateless extension methods. The only values kept between calls are the read-only feature
    /// keys and the default confidence below.
    /// </summary>
    public static class DNNAnalyticsExtensions
    {
        #region Public Constants

        /// <summary>
        /// The advanced analytics feature key
        /// </summary>
        public static readonly string ADVANCED_ANALYTICS_FEATURE_KEY
            = Serenity.Interfaces.FeatureName.DeepNeuralNetworkAnalytics.GetEnumMemberValue();

        /// <summary>
        /// The PVA feature key - indicates support for advanced analytics
        /// </summary>
        public static readonly string DRANETIA_VIDEO_ANALYTICS_FEATURE_KEY
            = Serenity.Interfaces.FeatureName.DranetiaAnalyticsProxy.GetEnumMemberValue();

        /// <summary>
        /// The advanced analytics trial feature key – indicates support for advanced analytics
        /// </summary>
        public static readonly string ADVANCED_ANALYTICS_TRIAL_FEATURE_KEY
            = Serenity.Interfaces.FeatureName.DeepNeuralNetworkAnalyticsTrial.GetEnumMemberValue();

        #endregion

        /// <summary>
        /// Minimum confidence as a fraction, used in two cases. One is a Serenity config with no
        /// MinConfidence. The other is a behavior whose preset can't be resolved when the Draredor
        /// request is built.
        /// </summary>
        private const float DEFAULT_MINIMUM_CONFIDENCE = 0.5f;

        #region Get response objects to Model objects

        /// <summary>
        /// Takes the supported shape types from the response's SupportedZoneTypes. An unknown zone
        /// type makes ToObjectShapeType throw InvalidTypeException, and this overload doesn't catch
        /// it.
        /// </summary>
        public static DNNAnalyticSessionModel ToDNNAnalyticSessionModel(
            this Draredor.GetAnalyticRulesResponse analyticRulesResponse, int defaultSeverity = 6)
        {
            return ToDNNAnalyticSessionModel(analyticRulesResponse,
                analyticRulesResponse.SupportedZoneTypes?.Select(t => t.ToObjectShapeType()).ToArray(),
                defaultSeverity);
        }

        /// <summary>
        /// Converts each analytic object on its own, so one bad object doesn't stop the rest. A
        /// null result means an unknown analytic type, and it is dropped. Preset models come from
        /// the same object list, so every preset referenced by an object appears once.
        /// </summary>
        public static DNNAnalyticSessionModel ToDNNAnalyticSessionModel(
            this Draredor.GetAnalyticRulesResponse analyticRulesResponse,
            IList<ObjectShapeType> supportedObjectShapeTypes,
            int defaultSeverity = 6)
        {
            Draredor.AnalyticRulesConfiguration config = analyticRulesResponse.Config;
            List<AnalyticBehaviorModel> analyticBehaviorModels = new List<AnalyticBehaviorModel>();
            foreach (Draredor.AnalyticObject analyticObject in config.AnalyticObjects)
            {
                // InvalidTypeException, raised by the enum mappers for object, counter or shape
                // types they don't know, is logged with its type name. Any other exception is
                // logged and the object is skipped.
                try
                {
                    var analyticBehaviorModel = analyticObject.ToAnalyticBehaviorModel(defaultSeverity);
                    if (analyticBehaviorModel != null)
                    {
                        analyticBehaviorModels.Add(analyticBehaviorModel);
                    }
                }
                catch (InvalidTypeException ite)
                {
                    Log.Warn($"Unable to convert analytic object {analyticObject.Name} because of unknown type {ite.Type}.");
                }
                catch (Exception e)
                {
                    Log.WarnException(e);
                }
            }

            // Only the first object's coordinate system is read for the designer resolution. For
            // example, 1920×1080 gives DesignerXResolution 1920 and DesignerYResolution 1080. With
            // no objects, or no coordinate system, both stay 0.
            Point designerResolution = config.AnalyticObjects?.FirstOrDefault()?.CoordinateSystem?.ToWindowsPoint() ?? default;
            // Counting-event support is true only when the capability list exists and contains
            // ObjectLineCounterEvents. A null list gives false.
            return new DNNAnalyticSessionModel(analyticBehaviorModels, config.AnalyticObjects?.ToAnalyticPresetModels())
            {
                DesignerXResolution = (int)designerResolution.X,
                DesignerYResolution = (int)designerResolution.Y,
                SupportedObjectShapeTypes = supportedObjectShapeTypes,
                SupportsCountingEvents = analyticRulesResponse.AnalyticCapabilities?.Contains(Draredor.AnalyticCapability.ObjectLineCounterEvents) == true
            };
        }

        /// <summary>
        /// Serenity counterpart of the Draredor overload. Behaviors are nested inside per-preset
        /// configs here, so the preset id comes from the owning config rather than from each
        /// behavior.
        /// </summary>
        public static DNNAnalyticSessionModel ToDNNAnalyticSessionModel(
            this Serenity.Interfaces.ISerAnalyticConfigs serAnalyticConfigs, int defaultSeverity = 6)
        {
            IList<Serenity.Enums.AnalyticBehaviorType> serAnalyticBehaviorTypes = serAnalyticConfigs.AvailableAnalyticBehaviorTypes;

            // Configs with no behaviors are removed before anything else. As a result they add no
            // preset model and can't provide the designer resolution. A null config list is
            // treated as empty.
            var serAnalyticConfigList = serAnalyticConfigs.AnalyticConfigs?
                .Where(c => c.AnalyticBehaviors.Count > 0)
                .ToList() ?? new List<Serenity.Interfaces.ISerAnalyticConfig>();

            var analyticBehaviorModels = new List<AnalyticBehaviorModel>();
            foreach (var serAnalyticConfig in serAnalyticConfigList)
            {
                foreach (var serAnalyticBehavior in serAnalyticConfig.AnalyticBehaviors)
                {
                    // Only InvalidTypeException is caught here. Any other exception from a
                    // conversion leaves the whole method, unlike the Draredor overload, which logs
                    // and skips.
                    try
                    {
                        var analyticBehaviorModel = serAnalyticBehavior.ToAnalyticBehaviorModel(defaultSeverity);
                        if (analyticBehaviorModel == null)
                        {
                            // Null means the behavior type was unknown or its shape-specific
                            // payload was missing. The builders have already logged why.
                            continue;
                        }
                        // Set after conversion because FillAnalyticBehaviorModelProperties doesn't
                        // copy a preset. A config with a null PtzPresetName leaves the preset null
                        // here, while ToAnalyticPresetModels maps the same config to the
                        // empty-string id.
                        analyticBehaviorModel.AssociatedPresetId = serAnalyticConfig.PtzPresetName;
                        analyticBehaviorModels.Add(analyticBehaviorModel);
                    }
                    catch (InvalidTypeException ite)
                    {
                        Log.Warn($"Unable to convert detection zone {serAnalyticBehavior.Name} because of unknown type {ite.Type}.");
                    }
                }
            }
            // The resolution comes from the first config that still has behaviors after filtering.
            // It is 0×0 when none remain.
            Point designerResolution = serAnalyticConfigList.FirstOrDefault()?.Size?.ToPoint() ?? default;

            var supportsCounting = serAnalyticConfigs.AnalyticCapabilities?.Contains(Serenity.Primitives.SerAnalyticCapability.Counting) == true;
            return new DNNAnalyticSessionModel(analyticBehaviorModels, serAnalyticConfigList.ToAnalyticPresetModels())
            {
                DesignerXResolution = (int)designerResolution.X,
                DesignerYResolution = (int)designerResolution.Y,
                SupportedObjectShapeTypes = serAnalyticBehaviorTypes?.Select(ToObjectShapeType).ToList() ?? new List<ObjectShapeType>(),
                SupportsCountingEvents = supportsCounting
            };
        }

        /// <summary>
        /// Groups objects by their PtzPreset string. The first object seen for a preset fixes that
        /// preset's confidence, and later objects with a different value only log a warning. For
        /// example, two objects on preset "p1" with 0.6 and then 0.7 yield one preset model built
        /// from 0.6. The result has no label, which is the second constructor argument.
        /// </summary>
        private static IList<AnalyticPresetModel> ToAnalyticPresetModels(
            this IEnumerable<Draredor.AnalyticObject> objects)
        {
            if (objects == null)
            {
                return new List<AnalyticPresetModel>();
            }

            var presetsDictionary = new Dictionary<string, AnalyticPresetModel>();
            foreach (var analyticObject in objects)
            {
                string id = analyticObject.PtzPreset;
                // The fractional confidence is turned into the integer percent stored on
                // AnalyticPresetModel, the form that IntToFloatPercent reverses when sending.
                int confidence = analyticObject.MinimumConfidence.ToIntPercent();
                if (presetsDictionary.ContainsKey(id))
                {
                    if (presetsDictionary[id].MinimumConfidence != confidence)
                    {
                        Log.Warn($"PtzPreset {id}: Existing MinimumConfidence for {presetsDictionary[id].MinimumConfidence} does not match {confidence}.");
                    }
                }
                else
                {
                    presetsDictionary.Add(id, new AnalyticPresetModel(id, null, confidence));
                }
            }

            return presetsDictionary.Values.ToArray();
        }

        /// <summary>
        /// Same grouping as the Draredor version, with two differences. A null preset name is keyed
        /// as the empty string, so all unnamed configs merge into one preset. A missing
        /// MinConfidence falls back to 0.5 before the percent conversion.
        /// </summary>
        public static IList<AnalyticPresetModel> ToAnalyticPresetModels(this IList<Serenity.Interfaces.ISerAnalyticConfig> configs)
        {
            if (configs == null || !configs.Any())
            {
                return new List<AnalyticPresetModel>();
            }

            var presetsDictionary = new Dictionary<string, AnalyticPresetModel>();
            foreach (var config in configs)
            {
                string id = config.PtzPresetName ?? string.Empty;
                int confidence = (config.MinConfidence ?? DEFAULT_MINIMUM_CONFIDENCE).ToIntPercent();
                if (presetsDictionary.ContainsKey(id))
                {
                    if (presetsDictionary[id].MinimumConfidence != confidence)
                    {
                        Log.Warn($"PtzPreset {id}: Existing MinimumConfidence for {presetsDictionary[id].MinimumConfidence} does not match {confidence}.");
                    }
                }
                else
                {
                    presetsDictionary.Add(id, new AnalyticPresetModel(id, null, confidence));
                }
            }

            return presetsDictionary.Values.ToArray();
        }

        /// <summary>
        /// The device severity is kept only when it lies in 1 to 10. It is then mapped through
        /// SerToModelSeverity and flagged as an override. Any other value, including 0, uses
        /// defaultSeverity with the override flag off, which lets ToAnalyticObject send 0 again
        /// later.
        /// </summary>
        public static AnalyticBehaviorModel ToAnalyticBehaviorModel(
            this Draredor.AnalyticObject obj, int defaultSeverity = 6)
        {
            var overrideDefaultSeverity = ((int)obj.EventSeverity).WithinRange(1, 10);
            var severity = overrideDefaultSeverity ? ((int)obj.EventSeverity).SerToModelSeverity() : defaultSeverity;
            switch (obj.AnalyticType)
            {
                case Draredor.AnalyticType.ObjectInZone:
                    return obj.ToZoneAnalyticBehaviorModel(severity, overrideDefaultSeverity);
                case Draredor.AnalyticType.WrongWayZone:
                    return obj.ToWrongWayAnalyticBehaviorModel(severity, overrideDefaultSeverity);
                case Draredor.AnalyticType.ObjectLineCounter:
                    return obj.ToCounterAnalyticBehaviorModel(severity, overrideDefaultSeverity);
                // Unknown analytic types give null instead of throwing, so the caller skips them
                // without hitting the exception path.
                default:
                    Log.Warn($"Unknown {obj.AnalyticType} in advanced analytics.");
                    return null;
            }
        }

        /// <summary>
        /// A null Severity counts as no override, the same as an out-of-range value. This mirrors
        /// how CreateNewAnalyticBehavior and ToSerAnalyticBehaviors send null when no override is
        /// set.
        /// </summary>
        public static AnalyticBehaviorModel ToAnalyticBehaviorModel(
            this Serenity.Interfaces.ISerAnalyticBehavior behavior, int defaultSeverity = 6)
        {
            var overrideDefaultSeverity = behavior.Severity.HasValue && behavior.Severity.Value.WithinRange(1, 10);
            var severity = overrideDefaultSeverity ? behavior.Severity.Value.SerToModelSeverity() : defaultSeverity;
            switch (behavior.BehaviorType)
            {
                case Serenity.Enums.AnalyticBehaviorType.Zone:
                    return behavior.ToZoneAnalyticBehaviorModel(severity, overrideDefaultSeverity);
                case Serenity.Enums.AnalyticBehaviorType.Wrongway:
                    return behavior.ToWrongWayAnalyticBehaviorModel(severity, overrideDefaultSeverity);
                case Serenity.Enums.AnalyticBehaviorType.Counter:
                    return behavior.ToCounterAnalyticBehaviorModel(severity, overrideDefaultSeverity);
                // Like the Draredor switch, unknown behavior types are logged and return null.
                default:
                    Log.Warn($"Unknown {behavior.BehaviorType} in advanced analytics.");
                    return null;
            }
        }

        /// <summary>
        /// Polygon vertices keep their device order. ToObjectDetectionType throws
        /// InvalidTypeException for anything other than Person or Vehicle, which the caller logs
        /// and skips.
        /// </summary>
        private static ZoneAnalyticBehaviorModel ToZoneAnalyticBehaviorModel(
            this Draredor.AnalyticObject obj, int severity, bool overrideDefaultSeverity)
        {
            var zone = new ZoneAnalyticBehaviorModel(obj.ObjectInZone.Polygon.Points.Select(p => p.ToWindowsPoint()).ToList(),
                obj.Type.ToObjectDetectionType(), 1);
            zone.FillCommonAnalyticBehaviorProperties(obj, severity, overrideDefaultSeverity);
            return zone;
        }

        /// <summary>
        /// Returns null when the server sent no zone payload. The caller treats null as nothing to
        /// add.
        /// </summary>
        private static ZoneAnalyticBehaviorModel ToZoneAnalyticBehaviorModel(
            this Serenity.Interfaces.ISerAnalyticBehavior behavior, int severity, bool overrideDefaultSeverity)
        {
            var serObjectInZone = behavior.ObjectInZone;
            if (serObjectInZone == null)
            {
                Log.Warn($"No object in zone information received from server in advanced analytics.");
                return null;
            }

            var zone = new ZoneAnalyticBehaviorModel(serObjectInZone.Vertices.Select(p => p.ToPoint()).ToList(),
                behavior.ObjectType.ToObjectDetectionType(), 1);
            zone.FillAnalyticBehaviorModelProperties(behavior, severity, overrideDefaultSeverity);
            return zone;
        }

        /// <summary>
        /// A missing directional vector sets the angle to 0 instead of failing.
        /// </summary>
        private static WrongWayAnalyticBehaviorModel ToWrongWayAnalyticBehaviorModel(
            this Draredor.AnalyticObject obj, int severity, bool overrideDefaultSeverity)
        {
            Draredor.WrongWayZone wrongWayZone = obj.WrongWayZone;
            var wrongWay = new WrongWayAnalyticBehaviorModel(wrongWayZone.Polygon.Points.Select(p => p.ToWindowsPoint()).ToList(),
                obj.Type.ToObjectDetectionType(), 1)
            {
                WrongWayAngle = wrongWayZone.DirectionalVector?.Angle ?? 0f
            };
            wrongWay.FillCommonAnalyticBehaviorProperties(obj, severity, overrideDefaultSeverity);
            return wrongWay;
        }

        /// <summary>
        /// Reads the polygon from Zone and the angle from Vector. A missing zone payload returns
        /// null, and a missing vector gives angle 0.
        /// </summary>
        private static WrongWayAnalyticBehaviorModel ToWrongWayAnalyticBehaviorModel(
            this Serenity.Interfaces.ISerAnalyticBehavior behavior, int severity, bool overrideDefaultSeverity)
        {
            var serObjectWrongWayZone = behavior.ObjectWrongWayZone;
            if (serObjectWrongWayZone == null)
            {
                Log.Warn($"No wrong way zone information received from server in advanced analytics.");
                return null;
            }

            var wrongWay = new WrongWayAnalyticBehaviorModel(serObjectWrongWayZone.Zone.Select(p => p.ToPoint()).ToList(),
                behavior.ObjectType.ToObjectDetectionType(), 1)
            {
                WrongWayAngle = behavior.ObjectWrongWayZone.Vector?.Angle ?? 0
            };
            wrongWay.FillAnalyticBehaviorModelProperties(behavior, severity, overrideDefaultSeverity);
            return wrongWay;
        }

        /// <summary>
        /// The detection line becomes a two-point model, start then end. These two points are what
        /// ToLine and ToSerObjectLineCounter later index as [0] and [1]. Left and right labels
        /// become the in and out labels.
        /// </summary>
        private static AnalyticBehaviorModel ToCounterAnalyticBehaviorModel(
            this Draredor.AnalyticObject analyticObject, int severity, bool overrideDefaultSeverity)
        {
            var lineCounter = analyticObject.ObjectLineCounter;
            var detectionPoints = new List<Point>();
            detectionPoints.Add(lineCounter.DetectionLine.StartPoint.ToWindowsPoint());
            detectionPoints.Add(lineCounter.DetectionLine.EndPoint.ToWindowsPoint());

            var counterModel = new CounterAnalyticBehaviorModel(detectionPoints, analyticObject.Type.ToObjectDetectionType(), 1)
            {
                CounterType = lineCounter.LineCounterType.ToCounterAnalyticType(),
                DirectionInLabel = lineCounter.LeftLabel,
                DirectionOutLabel = lineCounter.RightLabel
            };

            // Without an event trigger, the counter keeps its default event settings. With one,
            // the single MaximumThreshold fills both MinimumCount and MinimumCountWithinWindow,
            // because ToMaxCountThreshold reads back whichever one matches the mode.
            var eventTrigger = lineCounter.EventTrigger;
            if (eventTrigger != null)
            {
                counterModel.IsEventTriggering = eventTrigger.Enabled;
                counterModel.MinimumCount = (int)eventTrigger.MaximumThreshold;
                counterModel.MinimumCountWithinWindow = counterModel.MinimumCount;
                counterModel.GenerateEventType = CounterGenerateEventType.IntervalTime;
                // A duration switches the mode from IntervalTime to TimePeriod. Only the whole
                // Seconds field is read. For example, 7200 seconds becomes an interval of 2 in
                // Hours through ToIntervalAndTimeUnit.
                if (eventTrigger.TimeIntervalDuration != null)
                {
                    TimeSpan.FromSeconds(eventTrigger.TimeIntervalDuration.Seconds).ToIntervalAndTimeUnit(out int timeInterval, out TimeUnit timeUnit);
                    counterModel.MinimumDuration = timeInterval;
                    counterModel.MinimumDurationTimeUnit = timeUnit;
                    counterModel.GenerateEventType = CounterGenerateEventType.TimePeriod;
                }
            }

            counterModel.FillCommonAnalyticBehaviorProperties(analyticObject, severity, overrideDefaultSeverity);
            return counterModel;
        }

        /// <summary>
        /// Serenity counterpart of the Draredor counter builder. A null counter payload returns
        /// null.
        /// </summary>
        private static AnalyticBehaviorModel ToCounterAnalyticBehaviorModel(
            this Serenity.Interfaces.ISerAnalyticBehavior serAnalyticBehavior, int severity, bool overrideDefaultSeverity)
        {
            var serObjectLineCounter = serAnalyticBehavior.ObjectLineCounter;
            if (serObjectLineCounter == null)
            {
                Log.Warn($"No object line counter information received from server in advanced analytics.");
                return null;
            }

            var counterModel = new CounterAnalyticBehaviorModel(
                new List<Point> { serObjectLineCounter.StartPoint.ToPoint(), serObjectLineCounter.EndPoint.ToPoint() },
                serAnalyticBehavior.ObjectType.ToObjectDetectionType(), 1)
            {
                // A missing counter type defaults to EntriesExitsCount. Unlike the Draredor
                // mapping, ExitsCount is accepted here.
                CounterType = serObjectLineCounter.LineCounterType?.ToCounterAnalyticType()
                    ?? CounterAnalyticType.EntriesExitsCount,
                DirectionInLabel = serObjectLineCounter.LeftCountLabel,
                DirectionOutLabel = serObjectLineCounter.RightCountLabel,
                IsEventTriggering = serObjectLineCounter.EventsEnabled
            };

            // The threshold and the window are independent optional fields. The threshold alone
            // gives IntervalTime, and when a window is also present the next block overrides this
            // to TimePeriod.
            if (serObjectLineCounter.MaxCountThreshold.HasValue)
            {
                counterModel.MinimumCount = serObjectLineCounter.MaxCountThreshold.Value;
                counterModel.MinimumCountWithinWindow = counterModel.MinimumCount;
                counterModel.GenerateEventType = CounterGenerateEventType.IntervalTime;
            }

            if (serObjectLineCounter.EventWindowSecs.HasValue)
            {
                TimeSpan.FromSeconds(serObjectLineCounter.EventWindowSecs.Value).ToIntervalAndTimeUnit(
                    out var timeInterval, out var timeUnit);
                counterModel.MinimumDuration = timeInterval;
                counterModel.MinimumDurationTimeUnit = timeUnit;
                counterModel.GenerateEventType = CounterGenerateEventType.TimePeriod;
            }

            counterModel.FillAnalyticBehaviorModelProperties(serAnalyticBehavior, severity, overrideDefaultSeverity);
            return counterModel;
        }

        /// <summary>
        /// Picks the largest unit that shows the span either exactly or, past a limit, truncated.
        /// 7200 s gives 2 Hours, 120 s gives 2 Minutes and 45 s gives 45 Seconds. Past 120 whole
        /// minutes, hours win even with a remainder: 9000 s (150 min) gives 2 Hours. Past 60
        /// minutes, minutes win: 3690 s gives 61 Minutes. With days allowed, 36 h (over 24 h) gives
        /// 1 Day; without days, 36 h gives 36 Hours.
        /// </summary>
        public static void ToIntervalAndTimeUnit(
            this TimeSpan ts, out int interval, out TimeUnit timeUnit, bool isDaysTimeUnitSupported = false)
        {
            // Every total is truncated toward zero. The fractional part that a non-exact branch
            // drops is lost in the interval.
            int intTotalDays = (int)ts.TotalDays;
            int intTotalHours = (int)ts.TotalHours;
            int intTotalMinutes = (int)ts.TotalMinutes;
            int intTotalSeconds = (int)ts.TotalSeconds;
            if (isDaysTimeUnitSupported && (ts.TotalDays.IsWholeNumber() || intTotalHours > 24))
            {
                interval = intTotalDays;
                timeUnit = TimeUnit.Days;
            }
            else if (ts.TotalHours.IsWholeNumber() || intTotalMinutes > 120)
            {
                interval = intTotalHours;
                timeUnit = TimeUnit.Hours;
            }
            else if (ts.TotalMinutes.IsWholeNumber() || intTotalMinutes > 60)
            {
                interval = intTotalMinutes;
                timeUnit = TimeUnit.Minutes;
            }
            else
            {
                interval = intTotalSeconds;
                timeUnit = TimeUnit.Seconds;
            }
        }

        /// <summary>
        /// Fills the shared fields for the Draredor path, including the preset id. The Serenity
        /// filler below has no preset source, so its caller sets the preset itself.
        /// </summary>
        private static void FillCommonAnalyticBehaviorProperties(this AnalyticBehaviorModel analyticBehavior,
            Draredor.AnalyticObject analyticObject, int severity, bool overrideDefaultSeverity)
        {
            analyticBehavior.Severity = severity;
            analyticBehavior.Name = analyticObject.Name;
            analyticBehavior.Id = analyticObject.Id;
            analyticBehavior.IsEnabled = analyticObject.Enabled;
            analyticBehavior.OverrideDefaultSeverity = overrideDefaultSeverity;
            analyticBehavior.AssociatedPresetId = analyticObject.PtzPreset;
        }

        /// <summary>
        /// Unlike the Draredor filler, this doesn't set AssociatedPresetId.
        /// ToDNNAnalyticSessionModel assigns it from the owning config afterwards.
        /// </summary>
        private static void FillAnalyticBehaviorModelProperties(this AnalyticBehaviorModel analyticBehavior,
            Serenity.Interfaces.ISerAnalyticBehavior serAnalyticBehavior, int severity, bool overrideDefaultSeverity)
        {
            analyticBehavior.Severity = severity;
            analyticBehavior.Name = serAnalyticBehavior.Name;
            analyticBehavior.Id = serAnalyticBehavior.Id;
            analyticBehavior.IsEnabled = serAnalyticBehavior.Enabled;
            analyticBehavior.OverrideDefaultSeverity = overrideDefaultSeverity;
        }

        /// <summary>
        /// Copies the coordinates into a WPF Point unchanged. No scaling is applied.
        /// </summary>
        public static Point ToWindowsPoint(this Draredor.Point point) => new Point(point.X, point.Y);

        /// <summary>
        /// Packs a width and height into a Point (X = width, Y = height), the form the session
        /// builder reads the designer resolution from.
        /// </summary>
        public static Point ToWindowsPoint(this Draredor.Resolution resolution) => new Point(resolution.Width, resolution.Height);

        #endregion Get response objects to Model objects

        /// <summary>
        /// Wraps a behavior, typically a counter, as a source for counting-line reports.
        /// </summary>
        public static CountingLineReportSourceModel ToCountingLineReportSourceModel(
            this AnalyticBehaviorModel analyticBehavior)
        {
            return new CountingLineReportSourceModel(analyticBehavior);
        }

        #region Send request large request object from model objects

        /// <summary>
        /// The Draredor request always carries the whole configuration for the device. It is
        /// rebuilt from every behavior in the session, not as a diff.
        /// </summary>
        public static Draredor.AnalyticRulesConfigRequest ToAnalyticRulesConfigRequest(this IAnalyticSession analyticSession)
        {
            var analyticRulesConfiguration = new Draredor.AnalyticRulesConfiguration();
            foreach (var analyticObject in analyticSession.ToAnalyticObjects())
            {
                analyticRulesConfiguration.AnalyticObjects.Add(analyticObject);
            }
            return new Draredor.AnalyticRulesConfigRequest
            {
                DeviceId = analyticSession.DeviceId,
                Config = analyticRulesConfiguration
            };
        }

        /// <summary>
        /// Presets are indexed by Id. ToDictionary throws if two presets share an Id or an Id is
        /// null. Behaviors with unmapped types are logged and left out. Other exceptions, such as
        /// ToLine's ArgumentException for a counter without exactly two points, propagate.
        /// </summary>
        public static IEnumerable<Draredor.AnalyticObject> ToAnalyticObjects(this IAnalyticSession analyticSession)
        {
            List<Draredor.AnalyticObject> analyticObjects = new List<Draredor.AnalyticObject>();
            var presetsLookup = analyticSession.PtzPresets?.ToDictionary(preset => preset.Id);
            foreach (var behavior in analyticSession.AnalyticBehaviors)
            {
                try
                {
                    analyticObjects.Add(behavior.ToAnalyticObject(analyticSession, presetsLookup));
                }
                catch (InvalidTypeException ite)
                {
                    Log.Warn($"Unable to convert analytic behavior {behavior.Name} because of unknown type {ite.Type}.");
                }
            }
            return analyticObjects;
        }

        public static Draredor.AnalyticObject ToAnalyticObject(
            this AnalyticBehaviorModel analyticBehavior, IAnalyticSession analyticSession,
            IDictionary<string, AnalyticPresetModel> presetsLookup)
        {
            // When no override is set, 0 is sent. On reading back, 0 fails the 1 to 10 range
            // check, so the behavior returns with the default severity and no override.
            int eventSeverity = analyticBehavior.OverrideDefaultSeverity ? analyticBehavior.Severity.ModelToSerSeverity() : 0;
            // The behavior's preset (null counts as the empty string) is looked up to get its
            // integer percent, which is converted back to a fraction: 65 becomes 0.65. A null
            // lookup, or no value for that preset, gives 0.5.
            float minimumConfidence = presetsLookup?.ValueOrDefault(analyticBehavior.AssociatedPresetId ?? string.Empty)?.MinimumConfidence.IntToFloatPercent() ?? DEFAULT_MINIMUM_CONFIDENCE;
            var analyticObject = new Draredor.AnalyticObject
            {
                CoordinateSystem = new Size
                {
                    Width = (uint)analyticSession.DesignerXResolution,
                    Height = (uint)analyticSession.DesignerYResolution,
                },
                Enabled = analyticBehavior.IsEnabled,
                EventSeverity = (uint)eventSeverity,
                Name = analyticBehavior.Name.Replace("\"", string.Empty), // unsupported characters
                Id = analyticBehavior.Id,
                Type = analyticBehavior.ObjectDetectionType.ToAnalyticObjectType(),
                PtzPreset = analyticBehavior.AssociatedPresetId ?? string.Empty,
                AnalyticType = analyticBehavior.ObjectShapeType.ToAnalyticType(),
                MinimumConfidence = minimumConfidence
            };
            // A shape payload is attached only when the shape enum and the runtime model type
            // agree. Otherwise the object is sent with an AnalyticType but no geometry.
            if (analyticBehavior.ObjectShapeType == ObjectShapeType.Polygon
                && analyticBehavior is ZoneAnalyticBehaviorModel zone)
            {
                analyticObject.ObjectInZone = new Draredor.ObjectInZone
                {
                    Polygon = analyticBehavior.AbsolutePoints.ToPolygon()
                };
            }
            else if (analyticBehavior.ObjectShapeType == ObjectShapeType.WrongWay
                && analyticBehavior is WrongWayAnalyticBehaviorModel wrongWayModel)
            {
                // The direction vector is anchored at the polygon's centroid and carries the
                // model's angle, the same anchoring ToSerVector uses.
                analyticObject.WrongWayZone = new Draredor.WrongWayZone
                {
                    Polygon = analyticBehavior.AbsolutePoints.ToPolygon(),
                    DirectionalVector = wrongWayModel.WrongWayAngle.ToDirectionalVector(wrongWayModel.AbsolutePoints)
                };
            }
            else if (analyticBehavior.ObjectShapeType == ObjectShapeType.Counter
                && analyticBehavior is CounterAnalyticBehaviorModel counterModel)
            {
                // Only EntryCount and EntriesExitsCount can be mapped here. An ExitCount counter
                // throws InvalidTypeException, so ToAnalyticObjects logs it and leaves it out of
                // the request.
                analyticObject.ObjectLineCounter = new Draredor.ObjectLineCounter
                {
                    LineCounterType = counterModel.CounterType.ToLineCounterType(),
                    EventTrigger = new Draredor.EventTrigger
                    {
                        Enabled = counterModel.IsEventTriggering,
                        MaximumThreshold = (uint)counterModel.ToMaxCountThreshold(),
                    },
                    DetectionLine = counterModel.AbsolutePoints.ToLine(),
                    LeftLabel = counterModel.DirectionInLabel,
                    RightLabel = counterModel.DirectionOutLabel
                };
                // The duration is set only in TimePeriod mode. Leaving it unset for IntervalTime
                // is what makes ToCounterAnalyticBehaviorModel read the counter back as
                // IntervalTime.
                if (counterModel.GenerateEventType == CounterGenerateEventType.TimePeriod)
                {
                    analyticObject.ObjectLineCounter.EventTrigger.TimeIntervalDuration = counterModel.MinimumDuration.ToDuration(counterModel.MinimumDurationTimeUnit);
                }
            }
            return analyticObject;
        }

        /// <summary>
        /// The model keeps a separate count for each event mode. This returns the one for the
        /// current mode, and that single number is sent as the device threshold.
        /// </summary>
        private static int ToMaxCountThreshold(this CounterAnalyticBehaviorModel counterModel)
        {
            if (counterModel.GenerateEventType == CounterGenerateEventType.TimePeriod)
            {
                return counterModel.MinimumCountWithinWindow;
            }
            return counterModel.MinimumCount;
        }

        /// <summary>
        /// Only whole seconds are set. For example, 5 Minutes gives Seconds = 300.
        /// </summary>
        private static Google.Protobuf.WellKnownTypes.Duration ToDuration(this int interval, TimeUnit timeUnit)
        {
            return new Google.Protobuf.WellKnownTypes.Duration { Seconds = interval.ToSeconds(timeUnit) };
        }

        /// <summary>
        /// Converts an interval in a unit to whole seconds: 2 Hours is 7200. A unit outside the
        /// four listed throws InvalidTypeException.
        /// </summary>
        private static int ToSeconds(this int interval, TimeUnit timeUnit)
        {
            double doubleInterval;
            switch (timeUnit)
            {
                case TimeUnit.Seconds:
                    doubleInterval = interval;
                    break;
                case TimeUnit.Minutes:
                    doubleInterval = TimeSpan.FromMinutes(interval).TotalSeconds;
                    break;
                case TimeUnit.Hours:
                    doubleInterval = TimeSpan.FromHours(interval).TotalSeconds;
                    break;
                case TimeUnit.Days:
                    doubleInterval = TimeSpan.FromDays(interval).TotalSeconds;
                    break;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(TimeUnit), timeUnit));
            }

            // Only the Int32 conversion is guarded. For example, 30000 Days is 2,592,000,000 s,
            // above int.MaxValue, so the result is clamped to int.MaxValue after logging.
            try
            {
                return Convert.ToInt32(doubleInterval);
            }
            catch (OverflowException oe)
            {
                Log.DebugException(oe);
                return int.MaxValue;
            }
        }

        /// <summary>
        /// The Draredor counter has only unidirectional and bidirectional types, so ExitCount has
        /// no mapping and throws.
        /// </summary>
        private static Draredor.LineCounterType ToLineCounterType(this CounterAnalyticType counterType)
        {
            switch (counterType)
            {
                case CounterAnalyticType.EntryCount:
                    return Draredor.LineCounterType.Unidirectional;
                case CounterAnalyticType.EntriesExitsCount:
                    return Draredor.LineCounterType.Bidirectional;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(CounterAnalyticType), counterType));
            }
        }

        /// <summary>
        /// The inverse of ToLineCounterType. A Draredor counter never comes back as ExitCount.
        /// </summary>
        private static CounterAnalyticType ToCounterAnalyticType(this Draredor.LineCounterType lineCounterType)
        {
            switch (lineCounterType)
            {
                case Draredor.LineCounterType.Unidirectional:
                    return CounterAnalyticType.EntryCount;
                case Draredor.LineCounterType.Bidirectional:
                    return CounterAnalyticType.EntriesExitsCount;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(Draredor.LineCounterType), lineCounterType));
            }
        }

        /// <summary>
        /// Maps the designer shape to the Draredor analytic type. This is the inverse of
        /// ToObjectShapeType below.
        /// </summary>
        private static Draredor.AnalyticType ToAnalyticType(this ObjectShapeType objectShapeType)
        {
            switch (objectShapeType)
            {
                case ObjectShapeType.Polygon:
                    return Draredor.AnalyticType.ObjectInZone;
                case ObjectShapeType.WrongWay:
                    return Draredor.AnalyticType.WrongWayZone;
                case ObjectShapeType.Counter:
                    return Draredor.AnalyticType.ObjectLineCounter;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(ObjectShapeType), objectShapeType));
            }
        }

        /// <summary>
        /// Public because the session builder uses it to translate the response's supported zone
        /// types.
        /// </summary>
        public static ObjectShapeType ToObjectShapeType(this Draredor.AnalyticType analyticType)
        {
            switch (analyticType)
            {
                case Draredor.AnalyticType.ObjectInZone:
                    return ObjectShapeType.Polygon;
                case Draredor.AnalyticType.WrongWayZone:
                    return ObjectShapeType.WrongWay;
                case Draredor.AnalyticType.ObjectLineCounter:
                    return ObjectShapeType.Counter;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(Draredor.AnalyticType), analyticType));
            }
        }

        /// <summary>
        /// Only Human and Vehicle are supported, and any other detection type throws
        /// InvalidTypeException.
        /// </summary>
        private static Draredor.AnalyticObjectType ToAnalyticObjectType(this ObjectDetectionType objectDetectionType)
        {
            switch (objectDetectionType)
            {
                case ObjectDetectionType.Human:
                    return Draredor.AnalyticObjectType.Person;
                case ObjectDetectionType.Vehicle:
                    return Draredor.AnalyticObjectType.Vehicle;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(ObjectDetectionType), objectDetectionType));
            }
        }

        /// <summary>
        /// Inverse of ToAnalyticObjectType. Unknown device object types throw, and the inbound
        /// conversion catches and logs this.
        /// </summary>
        private static ObjectDetectionType ToObjectDetectionType(this Draredor.AnalyticObjectType analyticObjectType)
        {
            switch (analyticObjectType)
            {
                case Draredor.AnalyticObjectType.Person:
                    return ObjectDetectionType.Human;
                case Draredor.AnalyticObjectType.Vehicle:
                    return ObjectDetectionType.Vehicle;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(Draredor.AnalyticObjectType), analyticObjectType));
            }
        }

        /// <summary>
        /// Keeps the vertex order, which the device polygon relies on.
        /// </summary>
        public static Draredor.Polygon ToPolygon(this IList<Point> absolutePoints)
        {
            var polygon = new Draredor.Polygon();
            foreach (var point in absolutePoints)
            {
                polygon.Points.Add(point.ToGrpcPoint());
            }
            return polygon;
        }

        /// <summary>
        /// Narrows double coordinates to float, so values beyond float precision are rounded.
        /// </summary>
        public static Draredor.Point ToGrpcPoint(this Point point)
        {
            return new Draredor.Point { X = (float)point.X, Y = (float)point.Y };
        }

        /// <summary>
        /// Places the vector at the centroid of the given points and narrows the angle to float.
        /// </summary>
        public static Draredor.DirectionalVector ToDirectionalVector(this double angleDegrees, IList<Point> absolutePoints)
        {
            var center = absolutePoints.CalculatePolygonCentroid().ToGrpcPoint();
            return new Draredor.DirectionalVector { X = center.X, Y = center.Y, Angle = (float)angleDegrees };
        }

        /// <summary>
        /// Inverse of the percent conversion: 75 becomes 0.75.
        /// </summary>
        private static float IntToFloatPercent(this int i) => (float)(i / 100.0);

        /// <summary>
        /// A detection line needs exactly two points. Any other count throws ArgumentException
        /// instead of being trimmed or padded.
        /// </summary>
        private static DetectionLine ToLine(this IList<Point> absolutePoints)
        {
            if (absolutePoints.Count != 2)
            {
                throw new ArgumentException($"absolutePoints contains {absolutePoints.Count} points instead of 2.", nameof(absolutePoints));
            }
            return new DetectionLine { StartPoint = absolutePoints[0].ToGrpcPoint(), EndPoint = absolutePoints[1].ToGrpcPoint() };
        }

        #endregion Send request large request object from model objects

        #region Send request small request object from model objects

        /// <summary>
        /// <para>Returns a dictionary of the existing configurations that match the presets of the analytic session as the key and
        /// a bool value indicating whether the configuration was updated.</para>
        /// </summary>
        public static IDictionary<Serenity.Interfaces.ISerAnalyticConfig, bool> ToSerAnalyticConfigs(
            this DNNAnalyticSessionModel analyticSession, Serenity.Interfaces.ISerAnalyticConfigs analyticConfigs)
        {
            // Only presets that already have a matching config are handled here; the rest are
            // handled by ToSerNewAnalyticConfigs. Matched configs are changed in place. Add throws
            // if two presets resolve to the same config.
            var configs = new Dictionary<Serenity.Interfaces.ISerAnalyticConfig, bool>();
            foreach (var presetModel in analyticSession.PtzPresets)
            {
                var existingSerAnalyticConfig = FindSerAnalyticConfigByPreset(presetModel.Id, analyticConfigs.AnalyticConfigs);
                if (existingSerAnalyticConfig != null)
                {
                    bool isDirty = false;
                    // The preset id is written whether or not anything else changed, and this
                    // write alone doesn't mark the config dirty.
                    existingSerAnalyticConfig.Id = presetModel.Id;
                    // The helper returns false when the config has no MinConfidence. Such a config
                    // is always rewritten and marked dirty.
                    if (!existingSerAnalyticConfig.Equals(presetModel.MinimumConfidence,
                        analyticSession.DesignerXResolution, analyticSession.DesignerYResolution))
                    {
                        existingSerAnalyticConfig.MinConfidence = presetModel.MinimumConfidence.IntToFloatPercent();
                        existingSerAnalyticConfig.Size = new Serenity.Resources.SerResolution(analyticSession.DesignerXResolution, analyticSession.DesignerYResolution);
                        isDirty = true;
                    }
                    configs.Add(existingSerAnalyticConfig, isDirty);
                }
            }
            return configs;
        }

        public static IList<Serenity.Interfaces.ISerNewAnalyticConfig> ToSerNewAnalyticConfigs(
            this DNNAnalyticSessionModel analyticSession, Serenity.Interfaces.ISerAnalyticConfigs analyticConfigs)
        {
            // Creates a config for each preset that has no existing match. Blank ids become a null
            // preset name. With a blank id and exactly one existing config, the fallback match
            // succeeds, so no new config is made.
            return analyticSession.PtzPresets.Select(presetModel => new
            {
                presetModel,
                serAnalyticConfig = FindSerAnalyticConfigByPreset(presetModel.Id, analyticConfigs.AnalyticConfigs)
            })
            .Where(a => a.serAnalyticConfig == null)
            .Select(a => new Serenity.Resources.SerNewAnalyticConfig
            {
                PtzPresetName = a.presetModel.Id.IsNullOrWhitespace() ? null : a.presetModel.Id,
                MinConfidence = a.presetModel.MinimumConfidence.IntToFloatPercent(),
                Size = new Serenity.Resources.SerResolution(
                    analyticSession.DesignerXResolution, analyticSession.DesignerYResolution)
            })
            .Cast<Serenity.Interfaces.ISerNewAnalyticConfig>()
            .ToList();
        }

        /// <summary>
        /// <para>Returns a dictionary of the existing behaviors that match the behaviors of the analytic session as the key and
        /// a bool value indicating whether the behavior was updated.</para>
        /// </summary>
        public static IDictionary<Serenity.Interfaces.ISerAnalyticBehavior, bool> ToSerAnalyticBehaviors(
            this DNNAnalyticSessionModel analyticSession, IList<Serenity.Interfaces.ISerAnalyticConfig> configs)
        {
            // Existing behaviors are found by Id within the config for their preset and changed in
            // place. Behaviors with no match are skipped here and handled by
            // ToSerNewAnalyticBehaviors. Add throws if one existing behavior is matched twice.
            var behaviorsDictionary = new Dictionary<Serenity.Interfaces.ISerAnalyticBehavior, bool>();
            foreach (var analyticBehavior in analyticSession.AnalyticBehaviors)
            {
                var serAnalyticConfig = FindSerAnalyticConfigByPreset(analyticBehavior.AssociatedPresetId, configs);
                var existingSerAnalyticBehavior = serAnalyticConfig?.AnalyticBehaviors
                    .FirstOrDefault(b => b.Id.Equals(analyticBehavior.Id));

                if (existingSerAnalyticBehavior != null)
                {
                    bool isDirty = false;
                    if (analyticBehavior.IsEnabled != existingSerAnalyticBehavior.Enabled)
                    {
                        existingSerAnalyticBehavior.Enabled = analyticBehavior.IsEnabled;
                        isDirty = true;
                    }
                    if (!analyticBehavior.Name.Equals(existingSerAnalyticBehavior.Name))
                    {
                        existingSerAnalyticBehavior.Name = analyticBehavior.Name;
                        isDirty = true;
                    }
                    // Null means no override. The update is skipped when the incoming value is
                    // null and the stored value is 0, so 0 and null count as the same. For
                    // example, incoming null against stored 5 clears it to null and marks the
                    // behavior dirty.
                    var incomingSeverity = analyticBehavior.OverrideDefaultSeverity ? analyticBehavior.Severity.ModelToSerSeverity() : (int?)null;
                    if (incomingSeverity != existingSerAnalyticBehavior.Severity
                        && (incomingSeverity.HasValue || existingSerAnalyticBehavior.Severity != 0))
                    {
                        existingSerAnalyticBehavior.Severity = analyticBehavior.OverrideDefaultSeverity ? analyticBehavior.Severity.ModelToSerSeverity() : (int?)null;
                        isDirty = true;
                    }
                    // Only the three known shapes are handled. Any other shape throws
                    // ArgumentOutOfRangeException and aborts the whole method.
                    switch (analyticBehavior.ObjectShapeType)
                    {
                        case ObjectShapeType.Polygon:
                            // Geometry is rewritten only when the model's points differ from the
                            // stored ones, and then from the model's absolute points.
                            if (analyticBehavior is ZoneAnalyticBehaviorModel zoneModel 
                                && !Equals(existingSerAnalyticBehavior.ObjectInZone, zoneModel))
                            {
                                existingSerAnalyticBehavior.ObjectInZone = new Serenity.Resources.SerObjectInZone
                                {
                                    Items = new List<Serenity.Resources.SerPoint>(
                                        analyticBehavior.AbsolutePoints.Select(
                                            a => new Serenity.Resources.SerPoint(a)))
                                };
                                isDirty = true;
                            }
                            break;
                        case ObjectShapeType.Counter:
                            // Compares the full counter settings, not just the line. Changing any
                            // field in the hash, such as labels, threshold or window, rewrites the
                            // whole counter.
                            if (analyticBehavior is CounterAnalyticBehaviorModel counterModel
                                && !Equals(existingSerAnalyticBehavior.ObjectLineCounter, counterModel))
                            {
                                var serObjectLineCounter = counterModel.ToSerObjectLineCounter();
                                existingSerAnalyticBehavior.ObjectLineCounter = serObjectLineCounter;
                                isDirty = true;
                            }
                            break;
                        case ObjectShapeType.WrongWay:
                            if (analyticBehavior is WrongWayAnalyticBehaviorModel wrongWayModel
                                && !Equals(existingSerAnalyticBehavior.ObjectWrongWayZone, wrongWayModel))
                            {
                                // MinTriggerAngle isn't edited in the designer, so it is copied
                                // from the existing zone. The polygon and vector are replaced.
                                var serObjectWrongWayZone = new Serenity.Resources.SerObjectWrongWayZone
                                {
                                    Items = new List<Serenity.Resources.SerPoint>(analyticBehavior.AbsolutePoints.Select(a => new Serenity.Resources.SerPoint(a))),
                                    MinTriggerAngle = existingSerAnalyticBehavior.ObjectWrongWayZone.MinTriggerAngle,
                                    Vector = wrongWayModel.WrongWayAngle.ToSerVector(wrongWayModel.AbsolutePoints)
                                };
                                existingSerAnalyticBehavior.ObjectWrongWayZone = serObjectWrongWayZone;
                                isDirty = true;
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    behaviorsDictionary.Add(existingSerAnalyticBehavior, isDirty);
                }
            }
            return behaviorsDictionary;
        }

        public static IDictionary<Serenity.Interfaces.ISerAnalyticConfig, IList<Serenity.Interfaces.ISerNewAnalyticBehavior>> ToSerNewAnalyticBehaviors(
            this DNNAnalyticSessionModel analyticSession, IList<Serenity.Interfaces.ISerAnalyticConfig> configs)
        {
            // Adds behaviors to configs that already exist, matching by Name rather than Id.
            // ToSerAnalyticBehaviors writes new names into the same existing objects. If it runs
            // first on the same configs, a renamed behavior is found here; if it runs after, the
            // rename shows up as a new behavior.
            var newBehaviorsDictionary = new Dictionary<Serenity.Interfaces.ISerAnalyticConfig, IList<Serenity.Interfaces.ISerNewAnalyticBehavior>>();
            foreach (var analyticBehavior in analyticSession.AnalyticBehaviors)
            {
                var existingSerAnalyticConfig = FindSerAnalyticConfigByPreset(analyticBehavior.AssociatedPresetId, configs);
                // Behaviors whose preset has no existing config are left to the overload that
                // takes new configs.
                if (existingSerAnalyticConfig == null)
                    continue;

                var existingSerAnalyticBehavior = existingSerAnalyticConfig.AnalyticBehaviors
                    .FirstOrDefault(b => b.Name.Equals(analyticBehavior.Name));
                if (existingSerAnalyticBehavior == null)
                {
                    var newSerAnalyticBehavior = CreateNewAnalyticBehavior(analyticBehavior);
                    // Creates each config's list the first time a behavior lands on it, so configs
                    // that get no new behaviors are absent from the result.
                    if (!newBehaviorsDictionary.ContainsKey(existingSerAnalyticConfig)
                        || newBehaviorsDictionary[existingSerAnalyticConfig] == null)
                    {
                        newBehaviorsDictionary[existingSerAnalyticConfig] = new List<Serenity.Interfaces.ISerNewAnalyticBehavior>();
                    }
                    newBehaviorsDictionary[existingSerAnalyticConfig].Add(newSerAnalyticBehavior);
                }
            }
            return newBehaviorsDictionary;
        }

        /// <summary>
        /// For configs that are being created, every behavior on their preset is new, so nothing is
        /// compared against existing behaviors.
        /// </summary>
        public static IDictionary<Serenity.Interfaces.ISerNewAnalyticConfig, IList<Serenity.Interfaces.ISerNewAnalyticBehavior>> ToSerNewAnalyticBehaviors(
            this DNNAnalyticSessionModel analyticSession, IList<Serenity.Interfaces.ISerNewAnalyticConfig> serNewAnalyticConfigs)
        {
            var newAnalyticBehaviorsDictionary = new Dictionary<Serenity.Interfaces.ISerNewAnalyticConfig, IList<Serenity.Interfaces.ISerNewAnalyticBehavior>>();
            foreach (var analyticBehavior in analyticSession.AnalyticBehaviors)
            {
                var serAnalyticConfig = FindSerAnalyticConfigByPreset(analyticBehavior.AssociatedPresetId, serNewAnalyticConfigs);
                if (serAnalyticConfig != null)
                {
                    var newSerAnalyticBehavior = CreateNewAnalyticBehavior(analyticBehavior);
                    if (!newAnalyticBehaviorsDictionary.ContainsKey(serAnalyticConfig)
                        || newAnalyticBehaviorsDictionary[serAnalyticConfig] == null)
                    {
                        newAnalyticBehaviorsDictionary[serAnalyticConfig] = new List<Serenity.Interfaces.ISerNewAnalyticBehavior>();
                    }
                    newAnalyticBehaviorsDictionary[serAnalyticConfig].Add(newSerAnalyticBehavior);
                }
            }
            return newAnalyticBehaviorsDictionary;
        }

        /// <summary>
        /// An exact, non-blank preset-name match wins. Otherwise a blank name falls back to the
        /// only config when there is exactly one. With configs "A" and "B" and a null name, the
        /// result is null. With the single config "Door", a null name returns "Door".
        /// </summary>
        private static Serenity.Interfaces.ISerAnalyticConfig FindSerAnalyticConfigByPreset(
            string serPresetName, IList<Serenity.Interfaces.ISerAnalyticConfig> configs)
        {
            var existingSerAnalyticConfig = configs?.FirstOrDefault(
                c => !string.IsNullOrWhiteSpace(c.PtzPresetName) && c.PtzPresetName.Equals(serPresetName));
            if (existingSerAnalyticConfig != null)
            {
                return existingSerAnalyticConfig;
            }
            // A non-blank name that matched nothing returns null; the single-config fallback
            // applies only to blank names.
            if (string.IsNullOrWhiteSpace(serPresetName) && configs?.Count == 1)
            {
                existingSerAnalyticConfig = configs.First();
            }
            return existingSerAnalyticConfig;
        }

        /// <summary>
        /// Generic form that matches either an existing or a new config interface by preset name,
        /// with the same single-config fallback for blank names.
        /// </summary>
        private static T FindSerAnalyticConfigByPreset<T>(string serPresetName, IList<T> configs) where T : class
        {
            if (configs == null)
                return null;
            var existingSerAnalyticConfig = configs.FirstOrDefault(
                c => (c is Serenity.Interfaces.ISerAnalyticConfig x && !string.IsNullOrWhiteSpace(x.PtzPresetName) && x.PtzPresetName.Equals(serPresetName))
                || (c is Serenity.Interfaces.ISerNewAnalyticConfig y && !string.IsNullOrWhiteSpace(y.PtzPresetName) && y.PtzPresetName.Equals(serPresetName)));
            if (existingSerAnalyticConfig != null)
            {
                return existingSerAnalyticConfig;
            }
            if (string.IsNullOrWhiteSpace(serPresetName) && configs.Count == 1)
            {
                existingSerAnalyticConfig = configs.First();
            }
            return existingSerAnalyticConfig;
        }

        /// <summary>
        /// The Id is copied, and a null severity means no override. An unmapped shape or object
        /// type throws InvalidTypeException before the switch is reached. For Counter and WrongWay,
        /// a model of the wrong runtime type leaves the geometry unset.
        /// </summary>
        internal static Serenity.Resources.SerNewAnalyticBehavior CreateNewAnalyticBehavior(AnalyticBehaviorModel analyticBehaviorModel)
        {
            var newAnalyticBehavior = new Serenity.Resources.SerNewAnalyticBehavior
            {
                ObjectType = analyticBehaviorModel.ObjectDetectionType.ToSerAnalyticObjectType(),
                Enabled = analyticBehaviorModel.IsEnabled,
                Id = analyticBehaviorModel.Id,
                Name = analyticBehaviorModel.Name,
                BehaviorType = analyticBehaviorModel.ObjectShapeType.ToAnalyticBehaviorType()
            };
            newAnalyticBehavior.Severity = analyticBehaviorModel.OverrideDefaultSeverity ? analyticBehaviorModel.Severity.ModelToSerSeverity() : (int?)null;
            switch (analyticBehaviorModel.ObjectShapeType)
            {
                // The polygon payload is built from the base model's points, so it doesn't need a
                // ZoneAnalyticBehaviorModel.
                case ObjectShapeType.Polygon:
                    newAnalyticBehavior.ObjectInZone = new Serenity.Resources.SerObjectInZone
                    {
                        Items = new List<Serenity.Resources.SerPoint>(
                            analyticBehaviorModel.AbsolutePoints.Select(a => new Serenity.Resources.SerPoint(a)))
                    };
                    break;
                case ObjectShapeType.Counter:
                    if (analyticBehaviorModel is CounterAnalyticBehaviorModel counterModel)
                    {
                        var serObjectLineCounter = counterModel.ToSerObjectLineCounter();
                        newAnalyticBehavior.ObjectLineCounter = serObjectLineCounter;
                    }
                    break;
                case ObjectShapeType.WrongWay:
                    if (analyticBehaviorModel is WrongWayAnalyticBehaviorModel wrongWayModel)
                    {
                        var serObjectWrongWayZone = new Serenity.Resources.SerObjectWrongWayZone
                        {
                            Items = new List<Serenity.Resources.SerPoint>(
                            analyticBehaviorModel.AbsolutePoints.Select(a => new Serenity.Resources.SerPoint(a))),
                            Vector = wrongWayModel.WrongWayAngle.ToSerVector(wrongWayModel.AbsolutePoints),

                        };
                        newAnalyticBehavior.ObjectWrongWayZone = serObjectWrongWayZone;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return newAnalyticBehavior;
        }

        /// <summary>
        /// Needs at least two absolute points, because it indexes [0] and [1]. The window is set
        /// only in TimePeriod mode, and the threshold follows ToMaxCountThreshold.
        /// </summary>
        private static Serenity.Interfaces.ISerObjectLineCounter ToSerObjectLineCounter(this CounterAnalyticBehaviorModel counterModel)
        {
            var serObjectLineCounter = new Serenity.Resources.SerObjectLineCounter
            {
                StartPoint = new Serenity.Resources.SerPoint(counterModel.AbsolutePoints[0]),
                EndPoint = new Serenity.Resources.SerPoint(counterModel.AbsolutePoints[1]),
                LeftCountLabel = counterModel.DirectionInLabel,
                RightCountLabel = counterModel.DirectionOutLabel,
                LineCounterType = counterModel.CounterType.ToSerLineCounterType(),
                EventsEnabled = counterModel.IsEventTriggering,
                MaxCountThreshold = counterModel.ToMaxCountThreshold()
            };
            if (counterModel.GenerateEventType == CounterGenerateEventType.TimePeriod)
            {
                serObjectLineCounter.EventWindowSecs = counterModel.MinimumDuration.ToSeconds(counterModel.MinimumDurationTimeUnit);
            }
            return serObjectLineCounter;
        }

        /// <summary>
        /// Treats a config as unchanged only when it has a confidence whose percent matches and a
        /// size equal to the designer resolution. A missing confidence or size counts as changed.
        /// </summary>
        private static bool Equals(this Serenity.Interfaces.ISerAnalyticConfig serAnalyticConfig, int minConfidence, int x, int y)
        {
            if (serAnalyticConfig.MinConfidence.HasValue)
            {
                return serAnalyticConfig.MinConfidence.Value.ToIntPercent() == minConfidence
                    && serAnalyticConfig.Size != null
                    && serAnalyticConfig.Size.Width == x
                    && serAnalyticConfig.Size.Height == y;
            }
            return false;
        }

        /// <summary>
        /// Compares vertex by vertex in order, so the same polygon started at a different vertex
        /// counts as changed.
        /// </summary>
        private static bool Equals(this Serenity.Interfaces.ISerObjectInZone serObjectInZone, ZoneAnalyticBehaviorModel zoneModel)
            => zoneModel.AbsolutePoints.SequenceEqual(serObjectInZone.Vertices.Select(v => v.ToPoint()));

        /// <summary>
        /// Rebuilds the model's counter in Serenity form and compares hashes of both over the same
        /// field list. Fields outside that list never mark a counter dirty.
        /// </summary>
        private static bool Equals(this Serenity.Interfaces.ISerObjectLineCounter serObjectLineCounter, CounterAnalyticBehaviorModel counterModel)
            => HashHelper.IsEqualityHashEqual(
                serObjectLineCounter.ToEqualityHash(),
                counterModel.ToSerObjectLineCounter().ToEqualityHash());

        /// <summary>
        /// The fields included here set which counter edits count as changes. A field added to the
        /// counter but not listed here would never trigger an update.
        /// </summary>
        private static byte[] ToEqualityHash(this Serenity.Interfaces.ISerObjectLineCounter serObjectLineCounter)
            => HashHelper.GetEqualityHash(
                serObjectLineCounter.LineCounterType,
                serObjectLineCounter.StartPoint.X,
                serObjectLineCounter.StartPoint.Y,
                serObjectLineCounter.EndPoint.X,
                serObjectLineCounter.EndPoint.Y,
                serObjectLineCounter.LeftCountLabel,
                serObjectLineCounter.RightCountLabel,
                serObjectLineCounter.EventsEnabled,
                serObjectLineCounter.EventWindowSecs,
                serObjectLineCounter.MaxCountThreshold);

        /// <summary>
        /// The model angle is truncated to int before comparison, the same truncation ToSerVector
        /// applies. For example, 45.7 degrees matches a stored 45.
        /// </summary>
        private static bool Equals(Serenity.Interfaces.ISerObjectWrongWayZone serObjectWrongWayZone, WrongWayAnalyticBehaviorModel analyticBehaviorModel)
            => analyticBehaviorModel.AbsolutePoints.SequenceEqual(serObjectWrongWayZone.Zone.Select(z => z.ToPoint()))
                && (int)analyticBehaviorModel.WrongWayAngle == serObjectWrongWayZone.Vector.Angle;

        /// <summary>
        /// Exact coordinate comparison with no tolerance.
        /// </summary>
        private static bool Equals(Serenity.Resources.SerPoint serPoint, Point windowsPoint)
            => serPoint.X == windowsPoint.X && serPoint.Y == windowsPoint.Y;

        /// <summary>
        /// Maps a Serenity behavior type to the designer shape. Unknown types throw
        /// InvalidTypeException.
        /// </summary>
        public static ObjectShapeType ToObjectShapeType(this Serenity.Enums.AnalyticBehaviorType analyticBehaviorType)
        {
            switch (analyticBehaviorType)
            {
                case Serenity.Enums.AnalyticBehaviorType.Counter:
                    return ObjectShapeType.Counter;
                case Serenity.Enums.AnalyticBehaviorType.Zone:
                    return ObjectShapeType.Polygon;
                case Serenity.Enums.AnalyticBehaviorType.Wrongway:
                    return ObjectShapeType.WrongWay;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(Serenity.Enums.AnalyticBehaviorType), analyticBehaviorType));
            }
        }

        /// <summary>
        /// Inverse of the mapping above, used when creating new Serenity behaviors.
        /// </summary>
        public static Serenity.Enums.AnalyticBehaviorType ToAnalyticBehaviorType(this ObjectShapeType objectShapeType)
        {
            switch (objectShapeType)
            {
                case ObjectShapeType.Polygon:
                    return Serenity.Enums.AnalyticBehaviorType.Zone;
                case ObjectShapeType.Counter:
                    return Serenity.Enums.AnalyticBehaviorType.Counter;
                case ObjectShapeType.WrongWay:
                    return Serenity.Enums.AnalyticBehaviorType.Wrongway;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(ObjectShapeType), objectShapeType));
            }
        }

        /// <summary>
        /// Only Human and Vehicle map; others throw, and the inbound Serenity conversion logs and
        /// skips them.
        /// </summary>
        private static ObjectDetectionType ToObjectDetectionType(this Serenity.Enums.AnalyticObjectType serAnalyticObjectType)
        {
            switch (serAnalyticObjectType)
            {
                case Serenity.Enums.AnalyticObjectType.Human:
                    return ObjectDetectionType.Human;
                case Serenity.Enums.AnalyticObjectType.Vehicle:
                    return ObjectDetectionType.Vehicle;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(Serenity.Enums.AnalyticObjectType), serAnalyticObjectType));
            }
        }

        /// <summary>
        /// Outbound counterpart of the Serenity object-type mapping, with the same two supported
        /// types.
        /// </summary>
        private static Serenity.Enums.AnalyticObjectType ToSerAnalyticObjectType(this ObjectDetectionType objectDetectionType)
        {
            switch (objectDetectionType)
            {
                case ObjectDetectionType.Human:
                    return Serenity.Enums.AnalyticObjectType.Human;
                case ObjectDetectionType.Vehicle:
                    return Serenity.Enums.AnalyticObjectType.Vehicle;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(ObjectDetectionType), objectDetectionType));
            }
        }

        /// <summary>
        /// Unlike the Draredor mapping, this supports all three counter types, including exits
        /// only.
        /// </summary>
        private static CounterAnalyticType ToCounterAnalyticType(this Serenity.Enums.LineCounterType serLineCounterType)
        {
            switch (serLineCounterType)
            {
                case Serenity.Enums.LineCounterType.EntriesExitsCount:
                    return CounterAnalyticType.EntriesExitsCount;
                case Serenity.Enums.LineCounterType.EntriesCount:
                    return CounterAnalyticType.EntryCount;
                case Serenity.Enums.LineCounterType.ExitsCount:
                    return CounterAnalyticType.ExitCount;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(Serenity.Enums.LineCounterType), serLineCounterType));
            }
        }

        /// <summary>
        /// Inverse of the Serenity counter mapping. Any other counter type throws.
        /// </summary>
        private static Serenity.Enums.LineCounterType ToSerLineCounterType(this CounterAnalyticType counterAnalyticType)
        {
            switch (counterAnalyticType)
            {
                case CounterAnalyticType.EntriesExitsCount:
                    return Serenity.Enums.LineCounterType.EntriesExitsCount;
                case CounterAnalyticType.EntryCount:
                    return Serenity.Enums.LineCounterType.EntriesCount;
                case CounterAnalyticType.ExitCount:
                    return Serenity.Enums.LineCounterType.ExitsCount;
                default:
                    throw new InvalidTypeException(Enum.GetName(typeof(CounterAnalyticType), counterAnalyticType));
            }
        }

        /// <summary>
        /// Anchors the vector at the polygon centroid. The angle is truncated, not rounded: 89.9
        /// becomes 89, which is why the wrong-way comparison truncates the same way.
        /// </summary>
        public static Serenity.Resources.SerVector ToSerVector(this double angleDegrees, IList<Point> absolutePoints)
        {
            var center = absolutePoints.CalculatePolygonCentroid().ToGrpcPoint();
            return new Serenity.Resources.SerVector { X = center.X, Y = center.Y, Angle = (int)angleDegrees };
        }

        #endregion Send request small request object from model objects

    }
}
