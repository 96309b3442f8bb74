/*
 * Combines two clips into one video clip covering both time spans, and decides whether two clips
 * may be combined. CanMerge requires the same type, framerate, media type, storages, encoding and
 * data source, with neither clip being audio, and then checks that the time ranges touch or
 * overlap. The constructor takes the server clip and data source from the first clip, widens the
 * times to span both inputs, and appends the thumbnails of whichever inputs are video clips.
 */
using System;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Models
{
    public class MergedVideoClipModel : VideoClipModel
    {
        public MergedVideoClipModel(IClipModel clip1, IClipModel clip2)
            : base(clip1.SerClip, clip1.SerDataSource)
        {
            // The base constructor has already set the times from clip1's server clip. These
            // assignments replace them through the setters, which raises change notifications.
            StartTime = clip1.StartTime.Min(clip2.StartTime);
            EndTime = clip1.EndTime.Max(clip2.EndTime);

            // Thumbnails from clip1 come first, followed by clip2's. A non-video input contributes
            // none.
            if (clip1 is VideoClipModel)
            {
                Thumbnails.AddRange(((VideoClipModel)clip1).Thumbnails);
            }

            if (clip2 is VideoClipModel)
            {
                Thumbnails.AddRange(((VideoClipModel)clip2).Thumbnails);
            }
        }

        public static bool CanMerge(IClipModel clip1, IClipModel clip2)
        {
            if (clip1 == null || clip2 == null
                || clip1.ClipType != clip2.ClipType
                || clip1.Framerate != clip2.Framerate
                || clip1 is AudioClipModel
                || clip2 is AudioClipModel
                || !string.Equals(clip1.SerClip?.MediaType, clip2.SerClip?.MediaType)
                || !string.Equals(clip1.SerClip?.DataStorageID, clip2.SerClip?.DataStorageID)
                || !string.Equals(clip1.SerClip?.SourceDataStorageID, clip2.SerClip?.SourceDataStorageID)
                || !string.Equals(clip1.SerClip?.DataEncodingID, clip2.SerClip?.DataEncodingID)
                || !new DataSourceIDComparer().Equals(clip1.SerDataSource, clip2.SerDataSource))
            {
                return false;
            }

            bool areRelevant = false;

            // Orders the pair by start time and tests whether the earlier clip ends at or after
            // the later one starts. Equal boundaries count, so 10:00–10:05 followed by 10:05–10:10
            // gives 10:05 >= 10:05 and the clips are mergeable.
            if (clip1.StartTime <= clip2.StartTime)
            {
                areRelevant = clip1.EndTime >= clip2.StartTime;
            }
            else
            {
                areRelevant = clip2.EndTime >= clip1.StartTime;
            }

            if (!areRelevant)
            {
                if (clip1.EndTime >= clip2.EndTime)
                {
                    areRelevant = clip1.StartTime <= clip2.EndTime;
                }
                else
                {
                    areRelevant = clip2.StartTime <= clip1.EndTime;
                }
            }

            return areRelevant;
        }
    }
}
