/*
 * Builds the working set of monitor configurations by loading the saved XML file and pairing each
 * saved entry with a currently attached monitor. Saved entries left unpaired are kept aside as
 * orphans. Construction runs LoadFile, then ReconcileCollection, then VNC port assignment. Save
 * writes the live collection plus, unless told to drop them, the orphaned decoder and direct
 * entries. The live collection also feeds the VNC extra-ports string and the decoder screen
 * bounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Threading;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Extensions.PointExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Disk;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.UI.Tucson.Core.Configuration
{
    /// <summary>
    /// Contains and Maintains physical monitor 
    /// </summary>
    public class MonitorConfigRepository : IMonitorConfigRepository
    {
        private readonly IFileIO _fileIO;
        private readonly IFileSerializer _serializer;
        /// <summary>
        /// Replaced in Initialize by the unmatched saved configs split by connection option. Save
        /// appends them back to the file.
        /// </summary>
        private IList<MonitorConfig> _orphanedDecoders;
        private IList<MonitorConfig> _orphanedLocalMonitors;

        public MonitorConfigCollection MonitorConfigCollection { get; private set; }

        public IList<MonitorConfig> OrphanedDecoders => _orphanedDecoders;

        public IMonitorManager MonitorManager { get; }

        public MonitorConfigRepository(IMonitorManager monitorManager, IFileIO fileIO, IFileSerializer serializer)
        {
            MonitorManager = monitorManager;
            _fileIO = fileIO;
            _serializer = serializer;
            _orphanedDecoders = new List<MonitorConfig>();
            Initialize();
        }

        private MonitorConfigCollection LoadFile()
        {
            var collection = new MonitorConfigCollection();

            // A missing file gives an empty collection, which ReconcileCollection treats like a
            // first run.
            if (!_fileIO.Exists(_monitorConfigFullFileName))
                return collection;

            try
            {
                collection = _serializer.Deserialize<MonitorConfigCollection>(_monitorConfigFullFileName);
            }
            catch (Exception ex)
            {
                // A file that fails to deserialize is only logged, so the empty collection is
                // returned and every monitor gets a fresh config.
                Log.DebugException(ex);
            }

            return collection;
        }

        public void Save(bool removeOrphanedMonitors = false)
        {
            var collectionToSave = MonitorConfigCollection;

            if (!removeOrphanedMonitors)
            {
                // Orphans are appended only to a clone, so the live collection, and anything bound
                // to it, never holds them.
                collectionToSave = (MonitorConfigCollection)collectionToSave.Clone();
                _orphanedDecoders.ForEach(collectionToSave.Add);
                _orphanedLocalMonitors.ForEach(collectionToSave.Add);
            }

            // Because the file is deleted before serializing, a failing Serialize leaves no file,
            // and the next load starts from an empty collection.
            _fileIO.Delete(_monitorConfigFullFileName);
            _serializer.Serialize(_monitorConfigFullFileName, collectionToSave, true);
        }

        private void Initialize()
        {
            MonitorConfigCollection = new MonitorConfigCollection();

            var savedCollection = LoadFile();
            // ReconcileCollection fills MonitorConfigCollection as a side effect and returns the
            // saved configs that found no monitor.
            var orphans = ReconcileCollection(savedCollection);

            _orphanedDecoders = orphans.Where(m => m.ConnectionOption == ConnectionOption.Decoder).ToList();
            _orphanedLocalMonitors = orphans.Where(m => m.ConnectionOption == ConnectionOption.Direct).ToList();

            //if the row/column exists...  overwrite the VNC string to be the one we're using for our workspace
            //  otherwise, re-attempting to connect to VNC using the old string
            foreach (var cell in MonitorConfigCollection)
            {
                //normal row/col assignments
                if (cell.Row != null && cell.Column != null)
                    cell.VncPort = GetVncPortForMonitor((int)cell.Row, (int)cell.Column);
                //if we're missing row/col business...
                if (cell.VncPort == 0 || cell.VncPort == null)
                    //...use anything
                    cell.VncPort = GetNextAvailableVncPort();
            }
        }

        private List<MonitorConfig> ReconcileCollection(MonitorConfigCollection savedCollection)
        {
            var orphans = new List<MonitorConfig>();

            var monitors = MonitorManager.Monitors;

            // With nothing saved, every monitor gets a default Direct config and nothing is
            // orphaned.
            if (!savedCollection.Any())
            {
                // All saved values are empty, just add the monitors.
                monitors.Select(mon => new MonitorConfig(mon)).ForEach(monitorConfig => MonitorConfigCollection.Add(monitorConfig));

                return orphans;
            }

            // Each match refreshes the saved config's id, geometry and Monitor reference from the
            // live monitor before it joins the collection.
            void HandleMatch(MonitorConfig config, Monitor monitor)
            {
                config.CopyFrom(monitor);
                MonitorConfigCollection.Add(config);
            }

            // Exact Equals pairs are claimed before the pass that pairs by squared distance
            // between top-left corners, so approximate matching only sees what is still unpaired.
            var fuzzyMatchHelper = new FuzzyMatchHelper<MonitorConfig, Monitor>(savedCollection, monitors);

            // Check for a perfect match first.
            fuzzyMatchHelper.Match((config, monitor) => config.Equals(monitor), HandleMatch);

            // Then check for an approximate match.
            fuzzyMatchHelper.FuzzyMatch((config, monitor) => monitor.TopLeft.SquaredDistanceTo(config.TopLeft),
                HandleMatch,
                double.MaxValue);
            
            // These collections are a mix of new/unmatched monitors and old and orphaned local monitors.
            fuzzyMatchHelper.UnmatchedSideB.Select(mon => new MonitorConfig(mon)).ForEach(monitorConfig => MonitorConfigCollection.Add(monitorConfig));

            // check for local connection type with decoder IP Addresses
            MonitorConfigCollection.ForEach(config =>
            {
                if (config.ConnectionOption != ConnectionOption.Direct)
                {
                    // we are not "Direct/local" yet our IP Address is set to our LocalHost (Loopback)
                    if (config.IPAddress == null || 
                        config.IPAddress.ToString() == IPAddress.Loopback.ToString())
                    {
                        config.ConnectionOption = ConnectionOption.Direct;
                    }
                }
            });

            // Saved configs never paired with a monitor become the orphans.
            return fuzzyMatchHelper.UnmatchedSideA;
        }

        /// <summary>
        /// Joins each decoder's "port:WxH+X+Y" string with commas, e.g.
        /// "5901:1920x1080+0+0,5902:1920x1080+1920+0", then drops the trailing comma. The early
        /// return for no decoders keeps Remove off an empty builder. GetVncConfigString throws for
        /// a port below 5901.
        /// </summary>
        public string GetVncExtraPortsConfigurationString()
        {
            var decoderMonitors = MonitorConfigCollection.Where(c => c.ConnectionOption == ConnectionOption.Decoder);

            if (decoderMonitors.Count() == 0)
            {
                return String.Empty;
            }

            var sb = new StringBuilder();

            foreach (var monitor in decoderMonitors)
            {
                sb.Append(monitor.GetVncConfigString()).Append(",");
            }

            return sb.Remove(sb.Length - 1, 1).ToString();
        }

        /// <summary>
        /// Every config in the collection came from a match or a new monitor, so each has Monitor
        /// set.
        /// </summary>
        public List<Rect> GetDecoderScreenBounds()
        {
            return MonitorConfigCollection.Where(c => c.ConnectionOption == ConnectionOption.Decoder)
                             .Select(config => config.Monitor.GlobalBounds).ToList();
        }

        /// <summary>
        /// Searches from 5901 over one more port than there are configs, so one port is always
        /// free. A null port counts as 0, which lies outside that range. For example, used {5901,
        /// 0, 5903} gives candidates 5901..5904 and returns 5902.
        /// </summary>
        private ushort GetNextAvailableVncPort()
        {
            IList<ushort> usedPorts = MonitorConfigCollection.Select(p => p.VncPort ?? (ushort)0).ToList();

            var min = 5901;
            var numberOfPorts = usedPorts.Count + 1;

            return Enumerable.Range(min, numberOfPorts)
                .Select(Convert.ToUInt16)
                .ToList()
                .Except(usedPorts).First();
        }

        /// <summary>
        /// We assume each row in the wall has no more than 3 columns
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="col">The col.</param>
        /// <returns></returns>
        private ushort GetVncPortForMonitor(int row, int col)
        {
            // Both branches compute 5901 + col + 3 * row: row 0 col 2 gives 5903, and row 2 col 1
            // gives 5908. Ports stay distinct only while col is 0..2, because row 0 col 3 and row
            // 1 col 0 both give 5904.
            int minPort = 5901;

            if (row != 0)
            {
                // Each row is offset by 3, so rows 0, 1 and 2 get 5901..5903, 5904..5906 and
                // 5907..5909.
                minPort += col + 3 * row;
            } 
            else
            {
                minPort += col;
            }

            return (ushort)minPort;
        }

        public static readonly string MonitorConfigFileName = "MonitorConfiguration.xml";
        /// <summary>
        /// Resolved once in the shared application-data folder. LoadFile and Save both use this
        /// path.
        /// </summary>
        private static readonly string _monitorConfigFullFileName =
           Path.Combine(CommonDirectories.CommonAppDataFolder, MonitorConfigFileName);
    }
}
