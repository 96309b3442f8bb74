using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Google.Protobuf;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.PluginHost.IPC.Services;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Dranetia.Phoenix.PluginHost.Extensions
{
    /// <summary>Turns the IPC messages into the client's types and back.</summary>
    public static class PluginHostExtensions
    {
        /// <summary>A plug-in's playback state (times in Unix milliseconds) as the client's play parameter.</summary>
        public static PlayParameter ToPlayParameter(this PlaybackState state)
        {
            return new PlayParameter(state.Speed, Instant.FromUnixTimeMilliseconds(state.Anchor), Instant.FromUnixTimeMilliseconds(state.Initiate));
        }

        /// <summary>Launch content travels as the binary serialization of its [Serializable] class.</summary>
        public static ByteString Serialize(this LaunchContent content)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, content);
                return ByteString.CopyFrom(stream.ToArray());
            }
        }

        public static LaunchContent Deserialize(this ByteString content)
        {
            using (var stream = new MemoryStream(content.ToByteArray()))
            {
                return (LaunchContent)new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>Content that starts a plug-in in the cell: a content plug-in or an overlay plug-in.</summary>
        public static bool IsPlugin(this LaunchContent content)
        {
            return content is LaunchContentPlugin || content is LaunchOverlayPlugin;
        }
    }
}
