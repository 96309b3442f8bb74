namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>A preset (camera position) an analytic session knows, with the minimum confidence its detections need.</summary>
    public class AnalyticPresetModel
    {
        public AnalyticPresetModel(string id, string name, int minimumConfidence)
        {
            Id = id;
            Name = name;
            MinimumConfidence = minimumConfidence;
        }

        public string Id { get; }

        public string Name { get; }

        public int MinimumConfidence { get; set; }
    }
}
