namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// The outcome of a discovery run: its note and how many cameras of each family are available.
    /// </summary>
    public class DiscoverSummaryModel
    {
        public DiscoverSummaryModel(string summary, int vxCameraCount, int vidiusCameraCount, int outSightCount)
        {
            Summary = summary;
            VxCameraCount = vxCameraCount;
            VidiusCameraCount = vidiusCameraCount;
            OutSightCount = outSightCount;
        }

        public string Summary { get; }

        public int VxCameraCount { get; }

        public int VidiusCameraCount { get; }

        public int OutSightCount { get; }
    }
}
