namespace VxMap.UI.Properties
{
    /// <summary>
    /// The standalone login's remembered server address and user name, kept per user.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ServerAddress
        {
            get => (string)this[nameof(ServerAddress)];
            set => this[nameof(ServerAddress)] = value;
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string UserName
        {
            get => (string)this[nameof(UserName)];
            set => this[nameof(UserName)] = value;
        }
    }
}
