namespace CustomBundleUI.Core
{
    /// <summary>
    /// What this run of the bundle does, decided from the engine's detection; PlanInstallAction
    /// turns it into a launch action.
    /// </summary>
    public enum InstallationMode
    {
        NewInstall,
        Upgrade,
        Downgrade,
        Modify,
        Repair,
        Uninstall
    }
}
