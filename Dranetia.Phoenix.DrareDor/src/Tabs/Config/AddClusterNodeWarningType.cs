/*
 * Lists warnings for adding a cluster node, with None as the zero value.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public enum AddClusterNodeWarningType
    {
        None,
        NodeLicenseLimit,
        RequiresExternalLoadBalancer
    }
}
