using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Draredor;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight.Messaging;
using Grpc.Core;
using NSubstitute;
using Unity;
using Xunit;
using ReportType = Dranetia.Phoenix.DrareDor.Tabs.Reports.ReportType;

namespace Dranetia.Phoenix.DrareDor.Tests
{
    // The local report templates of a site, read through the toolbox client, copied once to that site when it is
    // selected. The site's side (ISerenityClientService and its system) is a substitute; the record file is in memory.
    public partial class GrpcClientServiceTests
    {
        [Fact]
        public async Task SelectingASiteCopiesItsNewLocalReportTemplatesOnce()
        {
            _login.AuthToken = await _client.Login("admin", "secret");
            var raw = new DrareDorService.DrareDorServiceClient(new Channel("127.0.0.1", _server.Ports.Single().BoundPort,
                new SslCredentials(File.ReadAllText("ca.crt"))));
            string AddTemplate(string title, string siteId) => raw.AddReportTemplate(new AddReportTemplateRequest { AuthToken = _login.AuthToken,
                ReportSchema = new ReportSchema { Title = title, Type = ReportSchema.Types.Type.Camera, ReportFilter = { new ReportFilter { SiteId = siteId } } } }).Id;
            var daily = AddTemplate("Daily", "site-1");
            var weekly = AddTemplate("Weekly", "site-1");
            AddTemplate("Other site", "site-2");

            var onSite = Substitute.For<ISerReportTemplates>();
            var weeklyOnSite = Substitute.For<ISerReportTemplate>();
            weeklyOnSite.Name.Returns("Weekly");
            weeklyOnSite.ReportType.Returns(ReportType.CAMERA.ToSerReportType());
            onSite.ReportTemplates.Returns(onSite);
            onSite.GetEnumerator().Returns(_ => new List<ISerReportTemplate> { weeklyOnSite }.GetEnumerator());
            var site = Substitute.For<ISerenityClientService>();
            site.GetSerSystem(Arg.Any<CancellationTokenSource>()).GetReportTemplatesAsync(Arg.Any<object>()).Returns(onSite);

            var records = new List<string> { "not,a,record" };
            var fileIO = Substitute.For<IFileIO>();
            fileIO.Exists(Arg.Any<string>()).Returns(true);
            fileIO.ReadAllLines(Arg.Any<string>()).Returns(_ => records.ToArray());
            fileIO.When(f => f.AppendAllLines(Arg.Any<string>(), Arg.Any<IEnumerable<string>>())).Do(call => records.AddRange(call.Arg<IEnumerable<string>>()));

            var messenger = new Messenger();
            var migration = new ReportTemplateMigrationService(_client, site, fileIO, messenger);
            messenger.Send(new SelectedSiteChangedMessage { SelectedSite = new DrareDorSiteModel { SystemId = "site-1" }, IsVxSystemSelected = true });
            for (var wait = Stopwatch.StartNew(); records.Count < 3 && wait.Elapsed < TimeSpan.FromSeconds(10);)
            {
                await Task.Delay(20);
            }

            // The template that the site already holds under its name and type is recorded, not copied.
            await site.Received(1).AddReportTemplate(Arg.Any<ReportTemplateModel>(), Arg.Any<string>(), Arg.Any<ISerReportTemplates>());
            await site.Received(1).AddReportTemplate(Arg.Is<ReportTemplateModel>(t => t.TemplateId == daily), null, onSite);
            Assert.Equal(new[] { daily + ",site-1", weekly + ",site-1" }, records.Skip(1).OrderBy(r => r != daily + ",site-1"));

            await migration.MigrateAsync("site-1", CancellationToken.None);
            await site.Received(1).AddReportTemplate(Arg.Any<ReportTemplateModel>(), Arg.Any<string>(), Arg.Any<ISerReportTemplates>());
        }

        // The start resolves the service from the container built by the app's module and keeps no reference to it
        // (App.RunApplication); the messenger holds it only weakly, yet a site chosen after a collection still migrates.
        [Fact]
        public async Task TheMigrationServiceResolvedAtStartStillMigratesAfterACollection()
        {
            var site = Substitute.For<ISerenityClientService>();
            var messenger = new Messenger();
            var container = new UnityContainer();
            new Modules.Primary().RegisterTypes(container);
            container.RegisterInstance<IGrpcClientService>(_client).RegisterInstance(site).RegisterInstance(Substitute.For<IFileIO>())
                .RegisterInstance<IMessenger>(messenger);
            Task.Run(() => ResolveAndDrop(container)).Wait();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            messenger.Send(new SelectedSiteChangedMessage { SelectedSite = new DrareDorSiteModel { SystemId = "site-1" }, IsVxSystemSelected = true });
            for (var wait = Stopwatch.StartNew(); !site.ReceivedCalls().Any() && wait.Elapsed < TimeSpan.FromSeconds(10);)
            {
                await Task.Delay(20);
            }
            site.Received(1).GetSerSystem(Arg.Any<CancellationTokenSource>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResolveAndDrop(IUnityContainer container) => container.Resolve<ReportTemplateMigrationService>();
    }
}
