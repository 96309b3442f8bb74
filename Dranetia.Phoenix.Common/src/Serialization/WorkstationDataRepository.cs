using System;
using System.IO;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.Common.Serialization
{
    /// <summary>What the workstation remembers between runs, whoever logs in.</summary>
    [DataContract(Namespace = "")]
    public class WorkstationData
    {
        /// <summary>When the last user logged off (UTC).</summary>
        [DataMember]
        public DateTime LastLogoff { get; set; }

        /// <summary>Whether the warning about the machine's performance settings is no longer shown.</summary>
        [DataMember]
        public bool SuppressPerformanceWarning { get; set; }

        /// <summary>The workstation's mode; the communication service reads it to start a shared display.</summary>
        [DataMember]
        public WorkstationModeOption WorkstationMode { get; set; }

        /// <summary>Where the client program that last saved this data runs from.</summary>
        [DataMember]
        public string AssemblyPath { get; set; }

        /// <summary>Whether the client's last shutdown was the user's choice (not a crash or a restart).</summary>
        [DataMember]
        public bool DidUserInitiateShutdown { get; set; }

        /// <summary>Takes the path of the program that runs now (its entry assembly).</summary>
        public void UpdateAssemblyPath() => AssemblyPath = System.Reflection.Assembly.GetEntryAssembly()?.Location;
    }

    public interface IWorkstationDataRepository
    {
        /// <summary>The data last loaded or saved; null before the first <see cref="Load"/>.</summary>
        WorkstationData WorkstationData { get; }

        /// <summary>Reads WorkstationData.xml; a missing or unreadable file gives new, empty data.</summary>
        WorkstationData Load();

        void Save();
    }

    /// <summary>Keeps <see cref="WorkstationData"/> in CommonAppData\WorkstationData.xml.</summary>
    public class WorkstationDataRepository : IWorkstationDataRepository
    {
        private readonly string _path;
        private readonly object _sync = new object();

        public WorkstationDataRepository()
            : this(Path.Combine(CommonDirectories.CommonAppDataFolder, "WorkstationData.xml"))
        {
        }

        public WorkstationDataRepository(string path)
        {
            _path = path;
        }

        public WorkstationData WorkstationData { get; private set; }

        public WorkstationData Load()
        {
            lock (_sync)
            {
                try
                {
                    if (File.Exists(_path))
                    {
                        using (FileStream stream = File.OpenRead(_path))
                        {
                            WorkstationData = (WorkstationData)new DataContractSerializer(typeof(WorkstationData)).ReadObject(stream);
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is SerializationException || ex is UnauthorizedAccessException)
                {
                    Log.Warn("Workstation data could not be read; starting anew", ex);
                }
                return WorkstationData ?? (WorkstationData = new WorkstationData());
            }
        }

        public void Save()
        {
            lock (_sync)
            {
                WorkstationData data = WorkstationData ?? Load();
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                using (FileStream stream = File.Create(_path))
                {
                    new DataContractSerializer(typeof(WorkstationData)).WriteObject(stream, data);
                }
            }
        }
    }
}
