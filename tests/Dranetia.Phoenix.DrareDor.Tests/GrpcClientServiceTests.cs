using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draredor;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Login;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Windows.Threading;
using Grpc.Core;
using NSubstitute;
using Xunit;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // 004's toolbox client against the stand-in toolbox server on 127.0.0.1, over TLS as Start sets it up: the
    // authority certificate (ca.crt) is read from the working folder.
    public partial class GrpcClientServiceTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _oldFolder = Environment.CurrentDirectory;
        private readonly Draredor.ToolboxServer.ToolboxServer _toolbox = new Draredor.ToolboxServer.ToolboxServer("admin", "secret");
        private readonly Server _server;
        private readonly LoginState _login = new LoginState();
        private readonly GrpcClientService _client;
        // The UI thread's queue: pages handed to the dispatcher run when the test drains it, after the call returns.
        private readonly List<Action> _uiQueue = new List<Action>();

        public GrpcClientServiceTests()
        {
            Directory.CreateDirectory(_folder);
            var openssl = Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out ca.crt " +
                "-days 1 -subj /CN=localhost -addext subjectAltName=IP:127.0.0.1") { WorkingDirectory = _folder, UseShellExecute = false, RedirectStandardError = true });
            openssl.StandardError.ReadToEnd();
            openssl.WaitForExit();
            Environment.CurrentDirectory = _folder;
            _server = _toolbox.Start(0, new SslServerCredentials(new[] { new KeyCertificatePair(File.ReadAllText("ca.crt"), File.ReadAllText("key.pem")) }));
            var dispatcher = Substitute.For<IDispatcher>();
            dispatcher.When(d => d.Dispatch(Arg.Any<Action>(), Arg.Any<DispatcherPriority>())).Do(call => _uiQueue.Add(call.Arg<Action>()));
            _client = new GrpcClientService(new Lazy<IUserLoginService>(() => _login), dispatcher, new AppEnvironment(Path.Combine(_folder, "app.json")), null, null);
            _client.Start("127.0.0.1:" + _server.Ports.Single().BoundPort);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldFolder;
            _server.KillAsync().Wait();
            Directory.Delete(_folder, true);
        }

        // A camera added to the toolbox (AddCamera) with one frame-rate setting: 30, from 1 to 60.
        private string AddCameraWithFrameRate(string host)
        {
            var id = AddCamera(host);
            _toolbox.AddSettings(id, new[] { new ConfigSetting { Id = "fps", Name = "Frame rate", ValueInt32 = 30,
                Schema = new ConfigSchema { AccessType = ConfigSchema.Types.AccessType.ReadWrite, MinValue = 1, MaxValue = 60 } } });
            return id;
        }

        [Fact]
        public async Task LogsInListsTheLocalDevicesAndGetsAndSetsTheirSettings()
        {
            await Assert.ThrowsAsync<GrpcException>(() => _client.Login("admin", "wrong"));
            _login.AuthToken = await _client.Login("admin", "secret");
            Assert.True(_client.IsLoggedIn);

            var id = AddCameraWithFrameRate("10.1.1.1");

            // As DeviceListManager reads it: the devices come in pages, through the dispatcher.
            var devices = new List<DrareDorDeviceModel>();
            await _client.GetAllDevices(null, null, CancellationToken.None, page => devices.AddRange(page));
            _uiQueue.ForEach(run => run());
            Assert.Equal(id, Assert.Single(devices).ID);
            // The device settings tab reads them again by id, from the returned list.
            Assert.Equal(id, Assert.Single(await _client.RefreshDevices(new[] { id, "other" }, CancellationToken.None)).ID);

            var setting = Assert.Single(_client.GetConfig(id));
            Assert.Equal("fps", setting.Id);
            Assert.Equal(30, setting.Values[id].Value);

            Assert.True((await _client.SetConfig(new DeviceSettingValueModel(id, "fps", 25, setting))).IsSuccess);
            Assert.False((await _client.SetConfig(new DeviceSettingValueModel(id, "fps", 99, setting))).IsSuccess);
            Assert.Equal(25, _client.GetConfig(id).Single().Values[id].Value);
        }

        // The settings editor saves a setting after the toolbox has ended the session (restarted, say): the call
        // fails, so the device is listed as not set, not taken for one that took it.
        [Fact]
        public async Task ASettingSavedAfterTheSessionEndedIsReportedAsNotSet()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var id = AddCameraWithFrameRate("10.1.1.2");
            var setting = Assert.Single(_client.GetConfig(id));

            new DrareDorService.DrareDorServiceClient(new Channel("127.0.0.1", _server.Ports.Single().BoundPort,
                new SslCredentials(File.ReadAllText("ca.crt")))).Logout(new LogoutRequest { AuthToken = _login.AuthToken });
            Assert.Equal(new[] { id }, await _client.SetConfig(new[] { new DeviceSettingValueModel(id, "fps", 25, setting) }));
        }

        // The settings editor saves a batch on a toolbox device: the toolbox answers every setting, and only the
        // one it refused lists the device as not set.
        [Fact]
        public async Task ABatchOfSettingsListsTheDeviceOnlyWhenASettingIsRefused()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var id = AddCameraWithFrameRate("10.1.1.3");
            var setting = Assert.Single(_client.GetConfig(id));

            Assert.Empty(await _client.SetConfig(new[] { new DeviceSettingValueModel(id, "fps", 25, setting) }));
            Assert.Equal(new[] { id }, await _client.SetConfig(new[] { new DeviceSettingValueModel(id, "fps", 99, setting) }));
            Assert.Equal(25, _client.GetConfig(id).Single().Values[id].Value);
        }

        // The login state that UserLoginService keeps: only the token is read by the client service. The device settings
        // panel checks the workstation account first, which exists here (no prompt).
        private class LoginState : IUserLoginService
        {
            public string AuthToken { get; set; }
            public bool IsUserLoggedIn => AuthToken != null;
            public bool IsWorkstationAccountCreated => throw new NotSupportedException();
            public bool InsecureServerWarningResult => throw new NotSupportedException();
            public UserModel CurrentUserInfo => throw new NotSupportedException();
            public ConfigurationModel CurrentConfiguration => throw new NotSupportedException();
            public Task Login(UserModel userInfo, string password) => throw new NotSupportedException();
            public Task<WorkstationDefaultLoginStatus> DefaultLogin() => throw new NotSupportedException();
            public void Logout(ICloseable window) => throw new NotSupportedException();
            public void HandleLogoutOrUnavailableException() => throw new NotSupportedException();
            public void PasswordChanged(string newAuthToken) => throw new NotSupportedException();
            public void AttemptLoginAndStartApplication() => throw new NotSupportedException();
            public void HandleLogingRPCException(GrpcException ex) => throw new NotSupportedException();
            public void CheckWorkstationAccountStatus() { }
            public Task<PasswordChangeResultType> CreateWorkstationAccount(string password) => throw new NotSupportedException();
            public void ResetWorkstationAccountStatus() => throw new NotSupportedException();
            public void InitSystemsCertificateCheck() => throw new NotSupportedException();
            public void RefreshCertification(string serverAddress) => throw new NotSupportedException();
            public void AddOrUpdateCertificateCheck(SystemModel system, string serverAddress, bool warnOnInsecureCertificate) => throw new NotSupportedException();
            public void RemoveCertificateCheck(string serverAddress = null) => throw new NotSupportedException();
        }
    }
}
