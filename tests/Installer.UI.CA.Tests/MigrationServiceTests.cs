using System;
using System.IO;
using System.Runtime.Serialization;
using Installer.UI.CA.Services;
using Xunit;

namespace Installer.UI.CA.Tests
{
    // msiexec hands MigrateDeviceId a Session whose log goes to msi.dll, so no Session can be made here: the tests
    // call the file step that MoveDeviceIdToConfigurationFile(Session) runs on the backup paths.
    public class MigrationServiceTests : IDisposable
    {
        [DataContract(Name = "ConfigurationModel", Namespace = "http://schemas.datacontract.org/2004/07/Dranetia.Phoenix.UI.Login")]
        public class Model
        {
            [DataMember] public string AdminUsername { get; set; }
            [DataMember] public string WorkstationId { get; set; }
            [DataMember] public string WorkstationName { get; set; }
        }

        [DataContract(Name = "ConfigurationModel", Namespace = "http://schemas.datacontract.org/2004/07/Dranetia.Phoenix.UI.Login")]
        public class OldModel
        {
            [DataMember] public string AdminUsername { get; set; }
            [DataMember] public string WorkstationName { get; set; }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private string DeviceIdPath => Path.Combine(_dir, "DeviceId.config");
        private string ConfigPath => Path.Combine(_dir, "Configuration.xml");

        public MigrationServiceTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private void Write<T>(T model)
        {
            using (var stream = File.Create(ConfigPath))
                new DataContractSerializer(typeof(T)).WriteObject(stream, model);
        }

        private Model Read()
        {
            using (var stream = File.OpenRead(ConfigPath))
                return (Model)new DataContractSerializer(typeof(Model)).ReadObject(stream);
        }

        [Fact]
        public void TheDeviceIdFillsAnEmptyWorkstationIdThatTheClientReadsBack()
        {
            File.WriteAllText(DeviceIdPath, "device-1");
            Write(new Model { AdminUsername = "admin", WorkstationName = "desk" });

            Assert.True(MigrationService.MoveDeviceId(DeviceIdPath, ConfigPath));

            var model = Read();
            Assert.Equal("device-1", model.WorkstationId);
            Assert.Equal("desk", model.WorkstationName);
        }

        [Fact]
        public void AFileWithoutTheMemberGetsItInTheOrderTheSerializerReads()
        {
            File.WriteAllText(DeviceIdPath, "device-2");
            Write(new OldModel { AdminUsername = "admin", WorkstationName = "desk" });

            Assert.True(MigrationService.MoveDeviceId(DeviceIdPath, ConfigPath));

            var model = Read();
            Assert.Equal("device-2", model.WorkstationId);
            Assert.Equal("desk", model.WorkstationName);
        }

        [Fact]
        public void ASetWorkstationIdOrAMissingFileLeavesTheConfigurationAsItIs()
        {
            Write(new Model { WorkstationId = "kept" });
            Assert.False(MigrationService.MoveDeviceId(DeviceIdPath, ConfigPath));

            File.WriteAllText(DeviceIdPath, "device-3");
            Assert.False(MigrationService.MoveDeviceId(DeviceIdPath, ConfigPath));
            Assert.Equal("kept", Read().WorkstationId);
        }
    }
}
