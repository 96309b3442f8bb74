using System;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Tabs
{
    /// <summary>
    /// Converts one server change message into a local model; only the model matching the message's
    /// oneof case is filled, so the other info properties stay null.
    /// </summary>
    public class DrareDorChangeModel
    {
        /// <summary>
        /// A null change leaves every property at its default, meaning Type is the first
        /// ChangeTypes value and every info model is null.
        /// </summary>
        internal DrareDorChangeModel() : this(null) { }


        /// <summary>
        /// Initializes a new instance of the <see cref="DrareDorChangeModel"/> class.
        /// </summary>
        /// <param name="changes">The changes.</param>
        public DrareDorChangeModel(Draredor.Change changes)
        {
            // Early return leaves Type and ChangeCaseType unassigned, so callers must not read
            // them as a reported change.
            if (changes == null)
            {
                return;
            }
            Type = GetChangeType(changes.Type);
            ChangeCaseType = GetChangeCaseType(changes.MsgChangeCase);

            // Config changes carry no payload model here; ChangeCaseType reports CONFIG but
            // DeviceInfo, SiteInfo and FileInfo all stay null.
            switch (changes.MsgChangeCase)
            {
                case Draredor.Change.MsgChangeOneofCase.Device:
                    DeviceInfo = new DrareDorDeviceModel(changes.Device);
                    break;

                case Draredor.Change.MsgChangeOneofCase.Site:
                    SiteInfo = new DrareDorSiteModel(changes.Site);
                    break;

                case Draredor.Change.MsgChangeOneofCase.FileInfo:
                    FileInfo = new FileInfoModel(changes.FileInfo);
                    break;
            }
        }

        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        /// <value>
        /// The type of the change.
        /// </value>
        public ChangeCaseTypes ChangeCaseType { get; set; }

        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        /// <value>
        /// The type of the change.
        /// </value>
        public ChangeTypes Type { get; set; }


        /// <summary>
        /// Gets the device information.
        /// </summary>
        /// <value>
        /// The device information.
        /// </value>
        public DrareDorDeviceModel DeviceInfo { get; set; }

        /// <summary>
        /// Gets the site information.
        /// </summary>
        /// <value>
        /// The site information.
        /// </value>
        public DrareDorSiteModel SiteInfo { get; set; }

        /// <summary>
        /// Gets or sets the file info.
        /// </summary>
        /// <value>
        /// The file information.
        /// </value>
        public FileInfoModel FileInfo { get; set; }

        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        /// <param name="changeType">Type of the change.</param>
        /// <returns>ChangeCaseTypes.</returns>
        private ChangeCaseTypes GetChangeCaseType(Draredor.Change.MsgChangeOneofCase changeType)
        {
            switch (changeType)
            {
                case Draredor.Change.MsgChangeOneofCase.Config:
                    return ChangeCaseTypes.CONFIG;

                case Draredor.Change.MsgChangeOneofCase.Device:
                    return ChangeCaseTypes.DEVICE;

                case Draredor.Change.MsgChangeOneofCase.Site:
                    return ChangeCaseTypes.SITE;

                case Draredor.Change.MsgChangeOneofCase.FileInfo:
                    return ChangeCaseTypes.FILE_INFO;
            }
            // Any oneof case not listed, including None, maps to NONE.
            return ChangeCaseTypes.NONE;
        }

        /// <summary>
        /// Gets the type of the change.
        /// </summary>
        /// <param name="changeType">Type of the change.</param>
        /// <returns>ChangeTypes.</returns>
        private ChangeTypes GetChangeType(Draredor.Change.Types.Type changeType)
        {
            switch (changeType)
            {
                case Draredor.Change.Types.Type.Add:
                    return ChangeTypes.Add;
                case Draredor.Change.Types.Type.Delete:
                    return ChangeTypes.Delete;
                case Draredor.Change.Types.Type.Update:
                    return ChangeTypes.Update;
            }
            // Any change type other than Add, Delete or Update, including unknown values from a
            // newer server, is reported as Failure.
            return ChangeTypes.Failure;
        }

    }
}
