namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The scale temperatures are shown in.</summary>
    public enum TemperatureScale
    {
        CELSIUS,
        FARENHEIT
    }
}
