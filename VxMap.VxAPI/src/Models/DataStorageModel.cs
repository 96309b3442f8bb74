using Dranetia.Phoenix.Common;

namespace VxMap.VxAPI.Models
{
    /// <summary>
    /// Model of data storage
    /// </summary>
    public class DataStorageModel : NotifyPropertyChangedBase
    {
		

		/// <summary>
		/// IsFailover is fixed at construction; it has no setter.
		/// </summary>
		public DataStorageModel(string storageId, string name, bool isFailover, string storageType, Dranetia.Serenity.Enums.DeviceState state)
		{
			StorageId = storageId;
			Name = name;
			IsFailover = isFailover;
			StorageType = storageType;
			State = state;
		}

		/// <summary>
		/// Unique storage identifier
		/// </summary>
		public string StorageId { get; set; }

		/// <summary>
		/// Storage name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Flag indicating if the storage is a failover
		/// </summary>
		public bool IsFailover
		{
			get;
		}
		public string StorageType { get; set; }

		public Dranetia.Serenity.Enums.DeviceState State { get; set; }
    }
}
