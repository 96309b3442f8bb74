using System;
using System.Linq;
using System.Text;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Defines extensions for creating recording scripts from model
    /// </summary>
    public static class RuleResponseModelExtensions
    {
        /// <summary>
        /// Generate start recording script from this <see cref="RuleResponseCustomScriptModel"/>.
        /// </summary>
        /// <param name="response">The current <see cref="RuleResponseCustomScriptModel"/>.</param>
        /// <returns>The recording script as a <see cref="string"/>.</returns>
        public static string GetRecordingResponseScript(this RuleResponseCustomScriptModel response)
        {
            // Start recording is the only response that this is valid for.
            if (response.ResponseType != RuleResponseType.Recording)
            {
                // Only Recording responses can be turned into a script; every other type is
                // rejected.
                throw new InvalidOperationException("Invalid ResponseType");
            }

            // The script is one brace-wrapped block; the closing brace is appended with no
            // trailing newline.
            var script = new StringBuilder("{\r\n");
            script.AppendLine("Set dataSourceIds = []");
            script.AppendLine("recordingType = actions.getRecordType(event.getSituationType(), \"event\")");

            var eventRecordingTime = response.PreEventTime;
            var eventEndTime = response.PostEventTime;
            var manualEventDurationMs = 0;
            // The frame rate enum name is lower-cased and passed to the script as a quoted string.
            string recordingFrameRate = response.RecordingFrameRate.ToString().ToLower();

            switch (response.StartRecordingType)
            {
                case StartRecordingType.TriggeringSource:
                    script.AppendLine($"dataSourceIds.addAll(actions.getAssociatedDataSourceIds(eventSourceReference))");
                    break;
                case StartRecordingType.AllSourcesForTrigger:
                    script.AppendLine($"dataSourceIds.addAll(actions.getAssociatedDataSourceIds(ruleTriggerSourceFilter))");
                    break;
                default:
                    // Each tag and ID is wrapped in double quotes and joined with commas, e.g. ids
                    // a and b give "a","b".
                    var tags = response.SelectedTags.Select(tag => $"\"{tag}\"").Join(",");
                    var dataSources = response.SelectedDataSourceIds.Select(id => $"\"{id}\"").Join(",");

                    // The tag lookup is emitted only when tags exist, but the explicit ID list is
                    // always added, even when empty.
                    if (tags.Any())
                    {
                        script.AppendLine($"dataSourceIds.addAll(actions.getDataSourceIdsByTags([{tags}]))");
                    }
                    script.AppendLine($"dataSourceIds.addAll([{dataSources}])");
                    break;
            }

            switch (response.StopRecordingTriggerType)
            {
                case StopRecordingTriggerType.TriggeringEvent:
                    script.AppendLine($"endEventSource = null");
                    script.AppendLine("endSituationType = null");
                    // When the triggering event ends recording, the post-event time is passed as a
                    // fixed manual duration and the post-event argument becomes 0. Example:
                    // PostEventTime 30 gives manual 30, post 0.
                    manualEventDurationMs = eventEndTime;
                    eventEndTime = 0;
                    break;
                case StopRecordingTriggerType.NextOppositeEvent:
                    script.AppendLine($"endEventSource = eventSourceReference");
                    script.AppendLine($"endSituationType = actions.getOppositeEventType(event.getSituationType())");
                    break;
                case StopRecordingTriggerType.SpecifiedTrigger:
                    if (response.StopRecordingTriggerModel == null)
                    {
                        throw new InvalidOperationException("Invalid stop recording trigger. StopRecordingTriggerModel must have a value");
                    }
                    var trigger = response.StopRecordingTriggerModel;
                    if (trigger.SourceType == Tabs.Rules.Triggers.EventSourceType.AnyTagged ||
                        trigger.SourceType == Tabs.Rules.Triggers.EventSourceType.SelectedSource)
                    {
                        // Tagged and selected sources must name at least one resource reference,
                        // otherwise the script cannot be built.
                        if (!trigger.ResourceRefs.Any())
                        {
                            throw new InvalidOperationException("Invalid stop recording trigger. " +
                                        $"ResourceRefs must contain a reference when source type is {trigger.SourceType}.");
                        }
                        // PHX-8739. The source filter isn't completely configured in the UI and the scripting
                        // engine doesn't support any sort of resource ref filtering just yet.  So we are going to use the
                        // first resource ref we have and construct the script from that.  This means that we cannot support
                        // the AnyTagged type until we get further into this feature.
                        var firstResourceRef = response.StopRecordingTriggerModel.ResourceRefs.First();
                        // Only the first resource reference is used; any further references are
                        // ignored.
                        script.AppendLine($"endEventSource = new ResourceRef(\"{firstResourceRef.Id}\", \"{firstResourceRef.Type}\")");
                    }
                    else if (trigger.SourceType == Tabs.Rules.Triggers.EventSourceType.AnySource)
                    {
                        // Any source has no resource, so only the situation type filters the
                        // stop event.
                        script.AppendLine($"endEventSource = null");
                    }
                    else
                    {
                        throw new InvalidOperationException($"Invalid source type value {trigger.SourceType}");
                    }
                    script.AppendLine($"endSituationType = \"{response.StopRecordingTriggerModel.SituationType}\"");
                    break;
                default:
                    // An unrecognised stop trigger type throws instead of producing a script with
                    // no end condition.
                    throw new ArgumentOutOfRangeException();
            }

            script.AppendLine("for (id in dataSourceIds) {");
            // Argument order is manual duration, pre-event, post-event, frame rate, then the end
            // condition; it must match the scripting action's signature.
            script.AppendLine($"  actions.startRecording(id, {manualEventDurationMs}, {eventRecordingTime}, {eventEndTime}, \"{recordingFrameRate}\", null, endSituationType, endEventSource, recordingType, null)");
            script.AppendLine("}");

            script.Append("}");

            return script.ToString();
        }
    }
}
