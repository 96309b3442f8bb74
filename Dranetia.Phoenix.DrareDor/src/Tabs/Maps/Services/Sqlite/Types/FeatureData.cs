/*
 * Plain record of one map feature: camera number, layer and block.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Sqlite.Types
{
    public class FeatureData
    {
        public int CameraNumber { get; set; }
        
        public string LayerName { get; set; }

        public string BlockName { get; set; }
    }
}
