/*
 * Turns a Draredor.FileInfo into a model whose settable properties all go through the inherited
 * Set. The constructor copies the ID, site IDs and file name, derives the extension from the name,
 * maps status, type, export status and failure reason through private switch helpers, and parses
 * the creation time. With the parameterless constructor every field keeps its default, and
 * FileCreationTime stays at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using ExportStatus = Dranetia.Phoenix.DrareDor.Models.ExportStatus;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class FileInfoModel : SeObservableObject
    {
        private string _fileName;
        private string _fileId;
        private IList<string> _siteId;
        private FileInfoType _fileType;
        private FileStatus _status;
        private ExportStatus _exportStatus;
        /// <summary>
        /// DateTime.MinValue marks a creation time that was never parsed. It stays that way when
        /// the source text cannot be parsed or the parameterless constructor is used.
        /// </summary>
        private DateTime _fileCreationTime = DateTime.MinValue;
        /// <summary>
        /// This readonly field can be filled as an out argument only because that happens inside a
        /// constructor. It keeps the full parsed value, while FileCreationTime gets the copy passed
        /// through Truncate with SECOND.
        /// </summary>
        private readonly DateTime _creationTime;
        private string _fileNameExtension;
        private FailureReason _failureReason;

        public FileInfoModel()
        {

        }

        public FileInfoModel(Draredor.FileInfo fileInfo)
        {
            FileId = fileInfo.Id;
            SiteId = fileInfo.SiteId;
            FileName = fileInfo.Filename;
            // FileName must be assigned first because the extension is read back from it. For
            // example, "report.pdf" gives ".pdf" from GetExtension, then "pdf" once the dot is
            // removed. A name with no extension gives an empty string, and a null name gives null,
            // which the ?. carries through.
            FileNameExtension = Path.GetExtension(FileName)?.Replace(".", String.Empty);
            Status = GetFileStatus(fileInfo.Status);
            FileType = GetFileType(fileInfo.Type);
            ExportStatus = GetExportStatus(fileInfo.ExportStatus);
            FailureReason = GetFailureReason(fileInfo.FailureReason);
            // On failure TryParse sets _creationTime to DateTime.MinValue and FileCreationTime is
            // left untouched. Parsing follows the current culture's date format.
            if (DateTime.TryParse(fileInfo.CreationTime, out _creationTime))
            {
                FileCreationTime = _creationTime.Truncate(TruncateType.SECOND);
            }
        }

        public string FileNameExtension
        {
            get { return _fileNameExtension; }
            set { Set(ref _fileNameExtension, value); }
        }

        public string FileName
        {
            get { return _fileName; }
            set { Set(ref _fileName, value); }
        }

        public FileInfoType FileType
        {
            get { return _fileType; }
            set { Set(ref _fileType, value); }
        }

        public string FileId
        {
            get { return _fileId; }
            set { Set(ref _fileId, value); }
        }

        /// <summary>
        /// Failure reason enum value
        /// </summary>
        public FailureReason FailureReason
        {
            get { return _failureReason; }
            set { Set(ref _failureReason, value); }
        }

        public DateTime FileCreationTime
        {
            get { return _fileCreationTime; }
            set { Set(ref _fileCreationTime, value); }
        }

        public IList<string> SiteId
        {
            get { return _siteId; }
            set { Set(ref _siteId, value); }
        }

        public FileStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value); }
        }

        public ExportStatus ExportStatus
        {
            get { return _exportStatus; }
            set { Set(ref _exportStatus, value); }
        }

        /// <summary>
        /// Neither constructor fills SerReport; it can be set only from within this assembly.
        /// </summary>
        public ISerReport SerReport { get; internal set; }

        /// <summary>
        /// Update and Report map to their counterparts, and any other value falls back to NORMAL.
        /// </summary>
        private FileInfoType GetFileType(Draredor.FileInfo.Types.Type type)
        {
            switch (type)
            {
                case Draredor.FileInfo.Types.Type.Update:
                    return FileInfoType.UPDATE;
                case Draredor.FileInfo.Types.Type.Report:
                    return FileInfoType.REPORT;
                default:
                    return FileInfoType.NORMAL;
            }
        }

        /// <summary>
        /// Any unrecognized status is treated as GENERATING rather than FAILED.
        /// </summary>
        private FileStatus GetFileStatus(Draredor.FileInfo.Types.Status status)
        {
            switch (status)
            {
                case Draredor.FileInfo.Types.Status.Ready:
                    return FileStatus.READY;
                case Draredor.FileInfo.Types.Status.Generating:
                    return FileStatus.GENERATING;
                case Draredor.FileInfo.Types.Status.Failed:
                    return FileStatus.FAILED;
                default:
                    return FileStatus.GENERATING;
            }
        }

        /// <summary>
        /// Unlike the other mappers, an unrecognized export status is logged as an error before
        /// falling back to NA.
        /// </summary>
        private ExportStatus GetExportStatus(Draredor.FileInfo.Types.ExportStatus status)
        {
            switch (status)
            {
                case Draredor.FileInfo.Types.ExportStatus.Na:
                    return ExportStatus.NA;
                case Draredor.FileInfo.Types.ExportStatus.Exporting:
                    return ExportStatus.EXPORTING;
                case Draredor.FileInfo.Types.ExportStatus.Exported:
                    return ExportStatus.EXPORTED;
                case Draredor.FileInfo.Types.ExportStatus.ExportFailed:
                    return ExportStatus.FAILED;
                default:
                    Log.Error("Report export status - unsupported value received");
                    return ExportStatus.NA;
            }
        }
        /// <summary>
        /// Converts reason string to enum value
        /// </summary>
        /// <param name="reason">Reason string value to convert</param>
        /// <returns>Converted enum value</returns>
        private FailureReason GetFailureReason(Draredor.FileInfo.Types.FailureReason reason)
        {
            // Only Unauthorized is distinguished; every other reason becomes UNKNOWN.
            if (reason == Draredor.FileInfo.Types.FailureReason.Unauthorized)
            {
                return FailureReason.UNAUTHORIZED;
            }
            else
            {
                return FailureReason.UNKNOWN;
            }
        }
    }
}
