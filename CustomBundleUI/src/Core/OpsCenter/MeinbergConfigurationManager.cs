/*
 * Edits the server entries in the NTP ntp.conf under Program Files (x86) and restarts the "NTP"
 * Windows service so the change takes effect. SetNtpServer writes first and restarts only if the
 * file actually changed. A missing file or a server already present returns false without a
 * restart. Reads go through ReadConfigLines, which yields no lines when the file is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;

namespace CustomBundleUI.Core.OpsCenter
{
    public class MeinbergConfigurationManager
    {
        private readonly BundleModel _model;

        public string ConfigurationFile { get; private set; }
        
        public bool DoesConfigFileExist { get { return File.Exists(ConfigurationFile); } }

        /// <summary>
        /// Reads the status once through WindowsServiceManager; failures are logged and read as not
        /// running.
        /// </summary>
        public bool IsNtpServiceRunning { get { return ServiceManager.CheckIsRunning(TimeSpan.FromSeconds(1)); } }
        
        private WindowsServiceManager ServiceManager { get; set; }

        public MeinbergConfigurationManager(BundleModel model)
        {
            _model = model;
            ConfigurationFile = GetProgramFilesX86Path(@"NTP\etc\ntp.conf");
            ServiceManager = new WindowsServiceManager("NTP", model);
        }

        public bool IsNtpServerSetTo(string desiredNtpServer)
        {
            // Only the first line starting with "server" is examined, and matching is by
            // substring: desired "pool.ntp.org" matches "server 0.pool.ntp.org iburst".
            string currentServerLine = ReadConfigLines().FirstOrDefault(IsServerLine);
            return (currentServerLine ?? "").Contains(desiredNtpServer);
        }

        public bool SetNtpServer(string ntpServer)
        {            
            return WriteNtpServer(ntpServer) && ServiceManager.Restart(TimeSpan.FromSeconds(10));
        }

        private string GetProgramFilesX86Path(string relPath)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), relPath);
        }

        private bool WriteNtpServer(string ntpServer)
        {
            if (!DoesConfigFileExist) {
                _model.LogStandard("Meinberg configuration file does not exist");
                return false;
            }

            if (IsNtpServerSetTo(ntpServer)) {
                _model.LogStandard($"Meinberg NTP server already set to '{ntpServer}'");
                return false;
            }

            bool foundServerLine = false;

            // Every server line is replaced by the same new line, so "server a iburst" and "server
            // b iburst" both become "server x iburst". Lines beginning with # do not start with
            // "server" and are kept as they are.
            IList<string> newConfigLines = ReadConfigLines()
                .Select(line => {
                    if (IsServerLine(line)) {
                        foundServerLine = true;
                        return BuildServerLine(ntpServer);
                    } else {
                        return line;
                    }
                }).ToList();

            // With no server line present, the new one is appended at the end of the file.
            if (!foundServerLine) {
                newConfigLines.Add(BuildServerLine(ntpServer));
            }

            File.WriteAllLines(ConfigurationFile, newConfigLines);
            _model.LogStandard($"Set NTP server to {ntpServer}.");
            
            return true;
        }

        private IList<string> ReadConfigLines()
        {
            if (!DoesConfigFileExist) {
                return new List<string>();
            }

            return File.ReadAllLines(ConfigurationFile).ToList();
        }

        private string BuildServerLine(string server)
        {
            return $"server {server} iburst";
        }
        
        private bool IsServerLine(string line)
        {
            return line.StartsWith("server");
        }
    }
}
