namespace VxMap.Business.Models
{
    /// <summary>
    /// Kinds of map feature; Unknown is the default value.
    /// </summary>
    public enum MapFeatureType
    {
        Unknown,
        DataSource,
        Drawing,
        AccessPoint,
        AlarmInput,

        /// <summary>A link to another drawing (the map view's name for Drawing).</summary>
        AttributeText = Drawing
    }
}
