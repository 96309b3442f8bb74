/*
 * Holds a success flag and the failed device IDs; the list starts empty and its reference never
 * changes.
 */
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class MapStorageDeviceResponseModel
    {
        public bool Success { get; set; }
        public IList<string> FailedDeviceIds { get => _failedDeviceIds; }

        public MapStorageDeviceResponseModel()
        {
        }

        private readonly IList<string> _failedDeviceIds = new List<string>();
    }
}
