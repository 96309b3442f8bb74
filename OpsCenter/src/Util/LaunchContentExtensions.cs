using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Plugins;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>What a drop of launch content carries, as the cells' start infos.</summary>
    public class DropPayload
    {
        public IList<IPluginStartInfo> Plugins { get; } = new List<IPluginStartInfo>();

        public IList<IDataSourceStartInfo> DataSources { get; } = new List<IDataSourceStartInfo>();
    }

    /// <summary>
    /// Reads the launch content that is dragged (LaunchContentFactory's payloads, or a plug-in's): one piece or a list
    /// of them, under any of the drag's formats.
    /// </summary>
    public static class LaunchContentExtensions
    {
        public static bool IsValidLaunchContent(this DragEventArgs e) => e.Data.IsValidLaunchContent();

        public static bool IsValidLaunchContent(this IDataObject dataObject) => GetLaunchContent(dataObject).Any();

        public static DropPayload GetDropPayload(this IDataObject dataObject)
        {
            var payload = new DropPayload();
            foreach (var content in GetLaunchContent(dataObject))
            {
                switch (content)
                {
                    case LaunchContentPlugin plugin:
                        payload.Plugins.Add(new PluginStartInfo(plugin.PluginId, plugin.PluginKey, plugin.PluginArgs, PluginType.Unknown, null));
                        break;
                    case LaunchOverlayPlugin overlay:
                        payload.Plugins.Add(new PluginStartInfo(overlay.PluginId, overlay.PluginKey, overlay.PluginArgs, PluginType.OverlayPlugin,
                            string.IsNullOrEmpty(overlay.DataSourceId) ? null : ToStartInfo(overlay)));
                        break;
                    case LaunchDataSource dataSource:
                        payload.DataSources.Add(ToStartInfo(dataSource));
                        break;
                }
            }
            return payload;
        }

        /// <summary>Playing or paused, live or from its start time (pinned to now).</summary>
        private static DataSourceStartInfo ToStartInfo(LaunchDataSource dataSource)
        {
            var speed = dataSource.IsPlaying ? 1 : 0;
            var play = dataSource.StartTimeUtc.HasValue
                ? new PlayParameter(speed, Instant.FromDateTimeUtc(dataSource.StartTimeUtc.Value), SystemClock.Instance.GetCurrentInstant())
                : new PlayParameter { Speed = speed };
            return new DataSourceStartInfo(dataSource.DataSourceId, dataSource.LoopDuration ?? TimeSpan.Zero, play);
        }

        private static IEnumerable<LaunchContent> GetLaunchContent(IDataObject dataObject)
        {
            if (dataObject == null) return Enumerable.Empty<LaunchContent>();
            foreach (var format in dataObject.GetFormats())
            {
                var data = dataObject.GetData(format);
                if (data is LaunchContent content) return new[] { content };
                if (data is IEnumerable list && !(data is string) && list.OfType<LaunchContent>().Any()) return list.OfType<LaunchContent>().ToList();
            }
            return Enumerable.Empty<LaunchContent>();
        }
    }
}
