namespace Dranetia.Phoenix.Common.Converters
{
    /// <summary>Turns a licence's system type name into the caption the About windows show.</summary>
    public static class SystemTypeToCaptionConverter
    {
        public static string GetCaption(string systemType) =>
            systemType == "VxPro" || systemType == "V_xPro" ? "VX Pro" : systemType?.Replace('_', ' ');
    }
}
