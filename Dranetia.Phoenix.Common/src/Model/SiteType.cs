namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of a system (site) the toolbox connects to.</summary>
    public enum SiteType
    {
        Unknown,
        Vx,
        RemotePtz
    }
}
