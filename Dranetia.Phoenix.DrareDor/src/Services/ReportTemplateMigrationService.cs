/*
 * Copies a site's locally stored report templates onto that site's remote system once. Each
 * processed template is recorded as a "templateId,siteId" line in a file under common app data, so
 * later runs skip it. A site-change message that selects a system stores the site id and signals a
 * SignalThread, and every site change cancels the previous run's token. MigrateAsync loads the
 * site's local templates, drops recorded ones and fetches the system's templates. It adds each
 * local template whose title and type aren't already present and records it.
 */
using Google.Protobuf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services
{
    internal class ReportTemplateMigrationService
    {
        private readonly IGrpcClientService _grpcService;
        private readonly ISerenityClientService _serenityService;
        private readonly IFileIO _fileIO;
        private readonly SignalThread _migrationThread;
        /// <summary>
        /// Grows by one line per processed template; lines are parsed back by
        /// MigratedReportRecord.TryParse.
        /// </summary>
        private readonly string _migratedReportsPath = Path.Combine(
            DrareDorCommonDirectories.CommonAppDataFolder,
            "MigratedReports.txt");

        public ReportTemplateMigrationService(
            IGrpcClientService grpcService,
            ISerenityClientService serenityService,
            IFileIO fileIO,
            IMessenger messenger)
        {
            _grpcService = grpcService;
            _serenityService = serenityService;
            _fileIO = fileIO;

            // The lambda captures these locals themselves, so each run reads the token source and
            // site id the message handler assigned last; "-1" is the value before any site is
            // selected.
            var cancelSource = new System.Threading.CancellationTokenSource();
            var currentSiteId = "-1";
            _migrationThread = new SignalThread(() =>
                MigrateAsync(currentSiteId, cancelSource.Token)
            );
            _migrationThread.Start();

            messenger.Register<SelectedSiteChangedMessage>(
                this,
                (message) =>
                {
                    // Any selection change stops a running migration at its next cancellation
                    // check. A fresh source is needed because a cancelled one stays cancelled.
                    cancelSource.Cancel();
                    cancelSource = new System.Threading.CancellationTokenSource();
                    // Only system selections trigger a migration; otherwise the site id keeps its
                    // old value and no run is signalled.
                    if (message.IsVxSystemSelected)
                    {
                        currentSiteId = message.SelectedSite.SystemId;
                        _migrationThread.Signal();
                    }
                }
            );
        }

        internal async Task MigrateAsync(string siteId, System.Threading.CancellationToken cancelToken)
        {
            // Checked at the start and before each template, so a cancelled run stops between
            // templates, not mid-request.
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }

            // The system handle receives a token source linked to this run's token.
            var currentVxSystem = _serenityService.GetSerSystem(
                System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancelToken));
            var templatesToMigrate = await GetTemplatesThatNeedMigrating(siteId);
            // Returns before contacting the remote system when nothing is left to migrate.
            if (!templatesToMigrate.Any())
            {
                return;
            }

            var vxReportTemplateCollection = await currentVxSystem.GetReportTemplatesAsync();
            var vxSystemTemplates = vxReportTemplateCollection.ReportTemplates;

            foreach (var localTemplate in templatesToMigrate)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    var localReportSchema = localTemplate.ReportSchema;
                    // Don't overwrite an existing template on the system
                    if (!vxSystemTemplates.Any(p =>
                        p.Name.Equals(localReportSchema.Title) && p.ReportType == localReportSchema.ReportType.ToSerReportType())
                    )
                    {
                        await _serenityService.AddReportTemplate(localTemplate, serReportTemplates: vxReportTemplateCollection);
                    }

                    // Recorded even when a matching template already existed remotely, so it isn't
                    // compared again on later runs. Each line is appended right after its
                    // template, so progress survives a later failure or cancellation.
                    MigratedReportRecord record = new MigratedReportRecord(localTemplate.TemplateId, siteId);
                    _fileIO.AppendAllLines(_migratedReportsPath, new string[] { record.ToString() });
                }
                catch (Exception e)
                {
                    // A failed template gets no record, so it is retried on the next run for this
                    // site.
                    Log.WarnException(
                        $"Could not migrate local report {localTemplate.ReportSchema.Title} for site {siteId} to {currentVxSystem.Name}", e);
                }
            }
        }

        /// <summary>
        /// Example: local templates A and B belong to site 7 and the file holds "A,7" and "B,3";
        /// only B is returned, since the B record is for another site.
        /// </summary>
        private async Task<IList<ReportTemplateModel>> GetTemplatesThatNeedMigrating(string siteId)
        {
            var templates = (await _grpcService.GetReportSchemasAndTemplates())
                           .ReportTemplates.Where(p => p.SiteId == siteId).ToList();

            if (!_fileIO.Exists(_migratedReportsPath))
            {
                return templates;
            }
            var migrationRecords = ReadFromDisk(siteId);
            return templates.Where(reportTemplateModel => !migrationRecords.Contains(reportTemplateModel.TemplateId)).ToList();
        }

        /// <summary>
        /// Lines that don't split into exactly two comma-separated fields parse to null and are
        /// dropped by the site filter, so a malformed line never stops a migration.
        /// </summary>
        private ISet<string> ReadFromDisk(string siteId)
        {
            var migrationRecords = _fileIO
                          .ReadAllLines(_migratedReportsPath)
                          .Select(line =>
                          {
                              return MigratedReportRecord.TryParse(line, out MigratedReportRecord? parsedRecord) ? parsedRecord : null;
                          })
                          .Where(p => p?.SiteId == siteId)
                          .Select(p => p.LocalReportTemplateId)
                          .ToHashSet();
            return migrationRecords;
        }

        /// <summary>
        /// One line of the migration file; equality and hashing use both the template id and the
        /// site id.
        /// </summary>
        private class MigratedReportRecord : IEquatable<MigratedReportRecord>
        {
            public string LocalReportTemplateId { get; }
            public string SiteId { get; }

            public MigratedReportRecord(string localReportTemplateId, string siteId)
            {
                this.LocalReportTemplateId = localReportTemplateId ?? throw new ArgumentNullException(nameof(localReportTemplateId));
                this.SiteId = siteId ?? throw new ArgumentNullException(nameof(siteId));
            }

            public static bool TryParse(string recordAsString, out MigratedReportRecord? parsedRecord)
            {
                // A line with more or fewer than one comma yields false.
                var commaSeparatedValues = recordAsString.Split(',');
                if (commaSeparatedValues.Length == 2)
                {
                    parsedRecord = new MigratedReportRecord(commaSeparatedValues[0], commaSeparatedValues[1]);
                    return true;
                }
                parsedRecord = null;
                return false;
            }

            public override int GetHashCode() => this.LocalReportTemplateId.GetHashCode() + SiteId.GetHashCode();

            public override bool Equals(object? obj) => Equals(obj as MigratedReportRecord);

            public bool Equals(MigratedReportRecord? other)
            {
                if (other == null)
                {
                    return false;
                }
                return string.Equals(this.LocalReportTemplateId, other.LocalReportTemplateId) &&
                       string.Equals(this.SiteId, other.SiteId);
            }

            public override string ToString()
            {
                return $"{LocalReportTemplateId},{SiteId}";
            }
        }
    }
}
