using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Xunit;

namespace Draredor.Tests
{
    // Each group of the contract's calls through the generated client, against the stand-in server on 127.0.0.1.
    public class DrareDorServiceTests : IDisposable
    {
        private readonly ToolboxServer.ToolboxServer _service;
        private readonly Server _server;
        private readonly Channel _channel;
        private readonly DrareDorService.DrareDorServiceClient _client;
        private readonly string _token;

        public DrareDorServiceTests()
        {
            _service = new ToolboxServer.ToolboxServer("admin", "secret", new[] { new Driver { Type = "onvif", Name = "ONVIF" } });
            _server = _service.Start(0);
            _channel = new Channel("127.0.0.1", _server.Ports.Single().BoundPort, ChannelCredentials.Insecure);
            _client = new DrareDorService.DrareDorServiceClient(_channel);
            _token = _client.Login(new LoginRequest { Username = "admin", Password = "secret", ClientName = "tests" }).AuthToken;
        }

        public void Dispose()
        {
            _channel.ShutdownAsync().Wait();
            _server.KillAsync().Wait();
        }

        private static StatusCode Fails(Action call)
        {
            return Assert.Throws<RpcException>(call).StatusCode;
        }

        private static List<T> ReadAll<T>(AsyncServerStreamingCall<T> call)
        {
            using (call)
            {
                var items = new List<T>();
                while (call.ResponseStream.MoveNext(CancellationToken.None).Result) items.Add(call.ResponseStream.Current);
                return items;
            }
        }

        private string AddCamera(string host)
        {
            return _client.AddDevice(new AddDeviceRequest { AuthToken = _token, Host = host, Username = "cam", Password = "pw", DriverType = "onvif" }).Id;
        }

        [Fact]
        public void Session_RefusesAWrongPasswordAndEndsTheSessionOnLogout()
        {
            Assert.Equal(StatusCode.Unauthenticated, Fails(() => _client.Login(new LoginRequest { Username = "admin", Password = "wrong" })));

            _client.Logout(new LogoutRequest { AuthToken = _token });

            Assert.Equal(StatusCode.Unauthenticated, Fails(() => _client.GetLocalConfig(new GetLocalConfigRequest { AuthToken = _token })));
        }

        [Fact]
        public void LocalConfig_PasswordChangeGivesANewTokenAndRefusesTheSamePassword()
        {
            var reply = _client.UpdateLocalConfig(new UpdateLocalConfigRequest
            { AuthToken = _token, Password = "new", Config = ByteString.CopyFromUtf8("<config/>") });

            Assert.Equal(StatusCode.Unauthenticated, Fails(() => _client.GetLocalConfig(new GetLocalConfigRequest { AuthToken = _token })));
            var config = _client.GetLocalConfig(new GetLocalConfigRequest { AuthToken = reply.AuthToken });
            Assert.Equal("admin", config.Username);
            Assert.Equal("<config/>", config.Config.ToStringUtf8());
            Assert.Equal(StatusCode.AlreadyExists,
                Fails(() => _client.UpdateLocalConfig(new UpdateLocalConfigRequest { AuthToken = reply.AuthToken, Password = "new" })));
            Assert.NotEmpty(_client.Login(new LoginRequest { Username = "admin", Password = "new" }).AuthToken);
        }

        [Fact]
        public void Sites_AddDuplicateUpdateMonitorAndRemove()
        {
            var added = _client.AddSite(new AddSiteRequest { AuthToken = _token, Alias = "HQ", Host = "127.0.0.1", Port = 443, Username = "admin", ServerVersion = "3.1" });
            var again = _client.AddSite(new AddSiteRequest { AuthToken = _token, Alias = "HQ2", Host = "127.0.0.1", Port = 443 });
            Assert.True(added.Added);
            Assert.True(again.Duplicate);
            Assert.Equal(added.Id, again.Id);

            _client.UpdateSite(new UpdateSiteRequest { AuthToken = _token, Id = added.Id, Alias = "Main", Port = 8443, InvalidCertWarning = true });
            _client.MonitorSite(new MonitorSiteRequest { AuthToken = _token, Id = added.Id });
            var site = ReadAll(_client.GetSites(new GetSitesRequest { AuthToken = _token })).Single();
            Assert.Equal(("Main", 8443, true, "admin", "3.1"), (site.Alias, site.Port, site.InvalidCertWarning, site.Username, site.Version));

            _client.RemoveSite(new RemoveSiteRequest { AuthToken = _token, Id = added.Id });
            Assert.Empty(ReadAll(_client.GetSites(new GetSitesRequest { AuthToken = _token })));
            Assert.Equal(StatusCode.NotFound, Fails(() => _client.MonitorSite(new MonitorSiteRequest { AuthToken = _token, Id = added.Id })));
        }

        [Fact]
        public void Mds_AddUpdateListAndRemove()
        {
            var id = _client.AddMd(new AddMdRequest { AuthToken = _token, Alias = "md", Host = "127.0.0.1", Port = 60001, UseSsl = true }).Id;
            _client.UpdateMd(new UpdateMdRequest { AuthToken = _token, Id = id, UseSsl = false, Username = "op" });

            var md = ReadAll(_client.GetMds(new GetMdsRequest { AuthToken = _token })).Single();
            Assert.Equal((false, "op", 60001), (md.UseSsl, md.Username, md.Port));

            _client.RemoveMd(new RemoveMdRequest { AuthToken = _token, Id = id });
            Assert.Equal(StatusCode.NotFound, Fails(() => _client.RemoveMd(new RemoveMdRequest { AuthToken = _token, Id = id })));
        }

        [Fact]
        public void Devices_AddFilterUpdateSnapshotAndRemove()
        {
            var camera = AddCamera("127.0.0.2");
            var generic = _client.AddGenericDevice(new AddGenericDeviceRequest
            { AuthToken = _token, Host = "127.0.0.3", Name = "rtsp", Uri = { "rtsp://127.0.0.3/1", "rtsp://127.0.0.3/2" } });
            Assert.True(_client.AddDevice(new AddDeviceRequest { AuthToken = _token, Host = "127.0.0.2" }).Duplicate);
            Assert.Equal(StatusCode.InvalidArgument, Fails(() => _client.AddDevice(new AddDeviceRequest { AuthToken = _token, Host = "127.0.0.4", DriverType = "none" })));

            _client.UpdateDevice(new UpdateDeviceRequest { AuthToken = _token, Id = camera, Name = "Gate", Port = 8080 });
            var local = ReadAll(_client.GetDevices(new GetDevicesRequest { AuthToken = _token, Local = true }));
            Assert.Equal(2, local.Count);
            Assert.Equal(2, local.Single(d => d.Id == generic.Id).Source.Count);
            Assert.Equal(("Gate", 8080), (local.Single(d => d.Id == camera).Name, local.Single(d => d.Id == camera).Port));
            Assert.Empty(ReadAll(_client.GetDevices(new GetDevicesRequest { AuthToken = _token, Local = false })));
            Assert.Equal(2, ReadAll(_client.Discover(new DiscoverRequest { AuthToken = _token, Protocol = { SearchProtocol.Types.Type.Wsdiscovery } })).Count);
            Assert.Contains(ReadAll(_client.GetSearchProtocols(new GetSearchProtocolsRequest { AuthToken = _token })), p => p.Type == SearchProtocol.Types.Type.Ssdp);

            var snapshot = _client.GetSnapshot(new GetSnapshotRequest { AuthToken = _token, Id = camera, Width = 320 });
            Assert.Equal(GetSnapshotResponse.Types.Type.Bmp, snapshot.Type);
            Assert.Equal(320, BitConverter.ToInt32(snapshot.Snapshot.ToByteArray(), 18));

            _client.RemoveDevice(new RemoveDeviceRequest { AuthToken = _token, Id = camera });
            Assert.Single(ReadAll(_client.GetDevices(new GetDevicesRequest { AuthToken = _token })));
        }

        [Fact]
        public void DeviceCredentialsAndDrivers()
        {
            var first = AddCamera("127.0.0.2");
            var second = _client.AddGenericDevice(new AddGenericDeviceRequest { AuthToken = _token, Host = "127.0.0.3", Username = "x", Password = "y" }).Id;
            _client.UpdateDevice(new UpdateDeviceRequest { AuthToken = _token, Id = first, NewPassword = "changed" });

            _client.ApplyDeviceCredentialsToSite(new ApplyDeviceCredentialsToSiteRequest { AuthToken = _token, Id = first });

            var credentials = _client.GetDeviceCredentials(new GetDeviceCredentialsRequest { AuthToken = _token, Id = second });
            Assert.Equal(("cam", "changed"), (credentials.Username, credentials.Password));
            Assert.Equal("onvif", _client.GetDeviceDrivers(new GetDeviceDriversRequest { AuthToken = _token }).Drivers.Single().Type);
            Assert.True(_client.DoesDeviceHaveDriver(new DoesDeviceHaveDriverRequest { AuthToken = _token, DeviceId = first }).DriverExists);
            Assert.False(_client.DoesDeviceHaveDriver(new DoesDeviceHaveDriverRequest { AuthToken = _token, DeviceId = second }).DriverExists);
        }

        [Fact]
        public void IoPoints_UpdateADataSourceAndRefuseAnUnknownRelay()
        {
            var device = _client.AddGenericDevice(new AddGenericDeviceRequest { AuthToken = _token, Host = "127.0.0.3", Uri = { "rtsp://127.0.0.3/1" } }).Id;
            var source = ReadAll(_client.GetDevices(new GetDevicesRequest { AuthToken = _token })).Single().Source.Single();

            _client.UpdateDataSource(new UpdateDataSourceRequest { AuthToken = _token, Id = source.Id, Name = "Lobby", Number = 7, Enabled = false });

            var updated = ReadAll(_client.GetDevices(new GetDevicesRequest { AuthToken = _token })).Single().Source.Single();
            Assert.Equal(("Lobby", (int?)7, (bool?)false), (updated.Name, updated.Number, updated.Enabled));
            Assert.Equal(StatusCode.NotFound, Fails(() => _client.TriggerRelayOutput(new TriggerRelayOutputRequest
            { AuthToken = _token, Id = "relay", State = RelayOutput.Types.State.Active })));
        }

        [Fact]
        public async Task DeviceSettings_GetConfigAndSetConfigWithItsErrors()
        {
            var device = AddCamera("127.0.0.2");
            _service.AddSettings(device, new[]
            {
                new ConfigSetting { Id = "fps", Name = "Frame rate", ValueInt32 = 30, Schema = new ConfigSchema { AccessType = ConfigSchema.Types.AccessType.ReadWrite, MinValue = 1, MaxValue = 60 } },
                new ConfigSetting { Id = "serial", Name = "Serial", ValueString = "A1", Schema = new ConfigSchema { AccessType = ConfigSchema.Types.AccessType.ReadOnly } }
            });

            var replies = new List<SetConfigResponse>();
            using (var call = _client.SetConfig())
            {
                await call.RequestStream.WriteAsync(new SetConfigRequest { AuthToken = _token, HostId = device, Id = "fps", NewValueInt32 = 15 });
                await call.RequestStream.WriteAsync(new SetConfigRequest { AuthToken = _token, HostId = device, Id = "fps", NewValueInt32 = 120 });
                await call.RequestStream.WriteAsync(new SetConfigRequest { AuthToken = _token, HostId = device, Id = "serial", NewValueString = "B2" });
                await call.RequestStream.CompleteAsync();
                while (await call.ResponseStream.MoveNext(CancellationToken.None)) replies.Add(call.ResponseStream.Current);
            }

            Assert.Equal(new[] { SetConfigResponse.ReturnValueOneofCase.None, SetConfigResponse.ReturnValueOneofCase.Error, SetConfigResponse.ReturnValueOneofCase.Error },
                replies.Select(r => r.ReturnValueCase).ToArray());
            Assert.Equal(SetConfigError.Types.Status.InvalidArgument, replies[1].Error.Status);
            Assert.Equal(SetConfigError.Types.Status.PermissionDenied, replies[2].Error.Status);
            var settings = ReadAll(_client.GetConfig(new GetConfigRequest { AuthToken = _token, HostId = device }));
            Assert.Equal((15, "A1"), (settings[0].ValueInt32, settings[1].ValueString));
        }

        [Fact]
        public void Reports_GenerateADeviceReportAndKeepTemplates()
        {
            AddCamera("127.0.0.2");
            var schema = ReadAll(_client.GetReportSchemas(new GetReportSchemasRequest { AuthToken = _token })).Single(s => s.Type == ReportSchema.Types.Type.Device);
            schema.Title = "Cameras";
            schema.Field.Add(new ReportField { Type = ReportField.Types.Type.DeviceIp, Name = "IP", Selected = true });
            schema.Field.Add(new ReportField { Type = ReportField.Types.Type.DeviceName, Name = "Name", Selected = false });

            var id = _client.GenerateReport(new GenerateReportRequest { AuthToken = _token, ReportSchema = schema }).Id;

            var info = ReadAll(_client.GetFileInfo(new GetFileInfoRequest { AuthToken = _token, Type = GetFileInfoRequest.Types.Type.Report })).Single();
            Assert.Equal((id, "Cameras", FileInfo.Types.Status.Ready), (info.Id, info.Title, info.Status));
            var csv = string.Concat(ReadAll(_client.GetFile(new GetFileRequest { AuthToken = _token, Id = id })).Select(r => r.Data.ToStringUtf8()));
            // The schema's own fields (all selected) come first, then the one added; the unselected one is left out.
            var lines = csv.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(("DeviceId,DeviceType,DeviceVendor,IP", 2), (lines[0], lines.Length));
            Assert.EndsWith(",Camera,,127.0.0.2", lines[1]);

            var template = _client.AddReportTemplate(new AddReportTemplateRequest { AuthToken = _token, ReportSchema = schema, Schedule = new ScheduleInfo { RecurType = ScheduleInfo.Types.RecurType.Monthly, Recur = { 1, 15 } } }).Id;
            _client.UpdateReportTemplate(new UpdateReportTemplateRequest { AuthToken = _token, Id = template, Schedule = new ScheduleInfo { ExportPath = "/tmp" } });
            Assert.Equal("/tmp", ReadAll(_client.GetReportTemplates(new GetReportTemplatesRequest { AuthToken = _token })).Single().Schedule.ExportPath);
            _client.RemoveReportTemplate(new RemoveReportTemplateRequest { AuthToken = _token, Id = template });
            Assert.Empty(ReadAll(_client.GetReportTemplates(new GetReportTemplatesRequest { AuthToken = _token })));
        }

        [Fact]
        public async Task Files_UploadInChunksFindByContentHashDownloadAndRemove()
        {
            var content = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            string id;
            using (var call = _client.AddFile())
            {
                await call.RequestStream.WriteAsync(new AddFileRequest { AuthToken = _token, Filename = "fw.bin", Data = ByteString.CopyFrom(content, 0, 1000) });
                await call.RequestStream.WriteAsync(new AddFileRequest { AuthToken = _token, Data = ByteString.CopyFrom(content, 1000, 2000) });
                await call.RequestStream.CompleteAsync();
                id = (await call.ResponseAsync).Id;
            }

            using (var sha = SHA256.Create()) Assert.Equal(Convert.ToBase64String(sha.ComputeHash(content)), id);
            Assert.Equal("fw.bin", ReadAll(_client.GetFileInfo(new GetFileInfoRequest { AuthToken = _token, Id = id })).Single().Filename);
            Assert.Equal(content, ReadAll(_client.GetFile(new GetFileRequest { AuthToken = _token, Id = id })).SelectMany(r => r.Data).ToArray());
            _client.RemoveFile(new RemoveFileRequest { AuthToken = _token, Id = id });
            Assert.Empty(ReadAll(_client.GetFileInfo(new GetFileInfoRequest { AuthToken = _token, Id = id })));
        }

        [Fact]
        public void AnalyticsAndPtz_SavedRulesComeBackAndPresetsAreCreatedAndTriggered()
        {
            var device = AddCamera("127.0.0.2");
            var config = new AnalyticRulesConfiguration
            {
                AnalyticObjects =
                {
                    new AnalyticObject
                    {
                        Id = "1", Name = "Door line", AnalyticType = AnalyticType.ObjectLineCounter, CoordinateSystem = new Resolution { Width = 1920, Height = 1080 },
                        ObjectLineCounter = new ObjectLineCounter
                        {
                            DetectionLine = new Line { StartPoint = new Point { X = 1, Y = 2 }, EndPoint = new Point { X = 3, Y = 4 } },
                            EventTrigger = new EventTrigger { Enabled = true, MaximumThreshold = 5, TimeIntervalDuration = Duration.FromTimeSpan(TimeSpan.FromMinutes(1)) }
                        },
                        WrongWayZone = new WrongWayZone { DirectionalVector = new DirectionalVector { Angle = 90 }, Polygon = new Polygon { Points = { new Point { X = 5 } } } }
                    }
                }
            };

            Assert.Equal(GenericResponseStatus.Ok, _client.SaveAnalyticRules(new AnalyticRulesConfigRequest { AuthToken = _token, DeviceId = device, Config = config }).Status);
            Assert.Equal(config, _client.GetAnalyticRules(new GetAnalyticRulesRequest { AuthToken = _token, DeviceId = device }).Config);

            _client.CreatePtzPreset(new CreatePtzPresetRequest { AuthToken = _token, DeviceId = device });
            var preset = _client.GetPtzPresets(new GetPtzPresetsRequest { AuthToken = _token, DeviceId = device }).Presets.PtzPresets_.Single();
            Assert.Equal(GenericResponseStatus.Ok, _client.TriggerPtzPreset(new TriggerPtzPresetRequest { AuthToken = _token, DeviceId = device, PresetToken = preset.Token }).Status);
            Assert.Equal(GenericResponseStatus.Error, _client.TriggerPtzPreset(new TriggerPtzPresetRequest { AuthToken = _token, DeviceId = device, PresetToken = "none" }).Status);
        }

        [Fact]
        public async Task ChangeStream_TellsOfAnAddedSite()
        {
            using (var call = _client.ChangeStream(new ChangeStreamRequest { AuthToken = _token }))
            {
                // The stream is open once the server has answered its headers.
                await call.ResponseHeadersAsync;
                var added = _client.AddSite(new AddSiteRequest { AuthToken = _token, Host = "127.0.0.1", Port = 443 });

                Assert.True(await call.ResponseStream.MoveNext(CancellationToken.None));
                var change = call.ResponseStream.Current;
                Assert.Equal((Change.Types.Type.Add, Change.MsgChangeOneofCase.Site, added.Id), (change.Type, change.MsgChangeCase, change.Site.Id));
            }
        }

        [Fact]
        public void Reflection_EachMessageClassPointsAtItsOwnDescriptor()
        {
            var wrong = DrareDorReflection.Descriptor.MessageTypes
                .Where(d => d.ClrType.GetProperty("Descriptor", typeof(Google.Protobuf.Reflection.MessageDescriptor)).GetValue(null) != d)
                .Select(d => d.Name);
            Assert.Empty(wrong);
            Assert.Equal(48, DrareDorReflection.Descriptor.Services.Single().Methods.Count);
        }
    }
}
