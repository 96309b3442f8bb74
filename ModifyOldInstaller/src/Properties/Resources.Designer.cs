namespace ModifyOldInstaller.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx: the two VBScripts that the program extracts and runs.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("ModifyOldInstaller.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string ModifyOldInstaller => ResourceManager.GetString("ModifyOldInstaller", Culture);

        internal static string RollBackChangesToOldInstaller => ResourceManager.GetString("RollBackChangesToOldInstaller", Culture);
    }
}
