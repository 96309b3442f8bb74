namespace SUPCheck
{
    /// <summary>
    /// The data class stores and returns essential information
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Every flag starts false. The entry point requires -i or -u, so Install or Uninstall is
        /// set before it is read.
        /// </summary>
        public Data()
        {
            Silent = false;
            Install = false;
            Uninstall = false;
        }

        // Stores the ip address of Serenity Machine
        public string IpAddress { get; set; }

        // Stores the port of Serenity Machine
        public string Port { get; set; }

        // To store the service name
        public string ServiceName { get; set; }

        // To store the installed version
        public string InstalledVersion { get; set; }

        // To store version that is about to install
        public string InstallingVersion { get; set; }

        //Full path and name of the log file
        public string LogFileName { get; set; }
        //Is the installation silent
        public bool Silent { get; set; }
        //Is this called during install - used with Silent
        public bool Install { get; set; }
        //Is this called during un-install - used with Silent
        public bool Uninstall { get; set; }

        //Credentials of admin user
        public string Username { get; set; }
        /// <summary>
        /// Username and Password are read only in silent mode. The login dialog keeps its own
        /// username and reads the password from its PasswordBox.
        /// </summary>
        public string Password { get; set; }
    }
}
