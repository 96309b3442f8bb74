namespace Dranetia.Phoenix.Interfaces.Tooltip
{
    public interface IHaveTooltip
    {
        string GetTooltip(string tooltip = "");
    }
}
