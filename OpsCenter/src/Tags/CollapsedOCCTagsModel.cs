using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The tags of one name (a public one and private ones of the same text), shown as one entry; its text is what a
    /// tag filter selects.
    /// </summary>
    public class CollapsedOCCTagsModel
    {
        public IList<OCCTagModel> Tags { get; } = new List<OCCTagModel>();

        public string Name => Tags.FirstOrDefault()?.Name;

        public bool IsPublic => Tags.Any(t => t.IsPublic);

        public bool IsOwner => Tags.Any(t => t.IsOwner);

        public override string ToString() => Name;
    }

    public static class CollapsedOCCTagsExtensions
    {
        /// <summary>Groups the tags by name, sorted by name.</summary>
        public static IEnumerable<CollapsedOCCTagsModel> CollapseTags(this IEnumerable<OCCTagModel> tags)
        {
            var collapsed = new Dictionary<string, CollapsedOCCTagsModel>();
            foreach (var tag in tags ?? Enumerable.Empty<OCCTagModel>())
            {
                if (!collapsed.TryGetValue(tag.Name ?? string.Empty, out var model))
                {
                    collapsed.Add(tag.Name ?? string.Empty, model = new CollapsedOCCTagsModel());
                }

                model.Tags.Add(tag);
            }

            return collapsed.Values.OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }
    }
}
