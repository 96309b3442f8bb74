namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// The ways the discovery window offers to find devices, in the order it lists them.
    /// </summary>
    public enum DiscoveryMethod
    {
        QuickDiscovery,
        HostScan,
        DiscoveryByIpRange
    }
}
