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
        AlarmInput
    }
}
