using System;
using Dranetia.Phoenix.Interfaces.Devices;

namespace Dranetia.Phoenix.ExportPlayer.DataTypes
{
    /// <summary>
    /// What a parser reads about one exported clip: its camera, its recorded span (UTC), whether it holds audio
    /// and the decoding pipeline its camera needs.
    /// </summary>
    public class FileMetadata
    {
        public string CameraName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool HasAudio { get; set; }

        public PipelineType PipelineType { get; set; } = PipelineType.H264;

        /// <summary>The clip's video file.</summary>
        public string FilePath { get; set; }

        public PipelineType GetPipelineType() => PipelineType;

        /// <summary>Evolution and Optera pipelines are immersive cameras; every other clip gets the digital PTZ.</summary>
        public ExportType GetExportType()
        {
            switch (PipelineType)
            {
                case PipelineType.Evo:
                    return ExportType.Evolution;
                case PipelineType.Optera:
                    return ExportType.Optera;
                default:
                    return ExportType.Default;
            }
        }
    }
}
