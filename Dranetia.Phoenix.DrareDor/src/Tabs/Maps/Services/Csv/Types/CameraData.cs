using System.Linq;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Services.Csv.Types
{
    /// <summary>
    /// A system camera used to match map cameras by Number.
    /// </summary>
    class CameraData
    {
        public string IP { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }

        public CameraData()
        {
            
        }
        /// <summary>
        /// This should be only used for Systemwide CSV generation due to the nature of how the data comes from the ModelLocator
        /// </summary>
        public CameraData(DrareDorDataSourceModel drareDorDataSourceModel)
        {
            IP = drareDorDataSourceModel.IPAddress;
            Name = drareDorDataSourceModel.Name;
            // Number.Value throws when the model has no number, so only numbered cameras may be
            // passed in.
            Number = drareDorDataSourceModel.Number.Value;
        }
    }
}
