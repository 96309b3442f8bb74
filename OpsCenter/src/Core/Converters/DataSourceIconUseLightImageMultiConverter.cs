namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Whether a data source icon is drawn in its light form, read from three bound values: disabled, selected and
    /// default display.
    /// </summary>
    public static class DataSourceIconUseLightImageMultiConverter
    {
        /// <summary>
        /// Reads the three values from index on and moves index past them. The light image is used when exactly one of
        /// disabled and selected is true and default display (true when missing) is on.
        /// </summary>
        public static bool Convert(object[] values, ref int index)
        {
            bool disabled = ReadBool(values, index++, false);
            bool isSelected = ReadBool(values, index++, false);
            bool defaultDisplay = ReadBool(values, index++, true);
            return defaultDisplay && (disabled ^ isSelected);
        }

        private static bool ReadBool(object[] values, int index, bool defaultValue) =>
            values != null && index < values.Length && values[index] is bool value ? value : defaultValue;
    }
}
