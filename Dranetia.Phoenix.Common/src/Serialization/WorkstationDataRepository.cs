using System;
using System.IO;
using System.Xml.Serialization;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Serialization
{
    /// <summary>Keeps <see cref="WorkstationData"/> as XML in CommonAppData\WorkstationData.xml.</summary>
    public class WorkstationDataRepository : IWorkstationDataRepository
    {
        public const string FILE_NAME = "WorkstationData.xml";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(WorkstationData));
        private readonly object _sync = new object();

        public WorkstationDataRepository()
            : this(Path.Combine(CommonDirectories.CommonAppDataFolder, FILE_NAME))
        {
        }

        public WorkstationDataRepository(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public WorkstationData WorkstationData { get; private set; }

        public WorkstationData Load()
        {
            lock (_sync)
            {
                WorkstationData data = null;
                try
                {
                    if (File.Exists(FilePath))
                    {
                        using (var stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            data = (WorkstationData)Serializer.Deserialize(stream);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Warn($"Could not read {FilePath}; starting with fresh workstation data.", e);
                }
                WorkstationData = data ?? new WorkstationData();
                return WorkstationData;
            }
        }

        public void Save()
        {
            lock (_sync)
            {
                var data = WorkstationData ?? Load();
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                using (var stream = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    Serializer.Serialize(stream, data);
                }
            }
        }
    }
}
