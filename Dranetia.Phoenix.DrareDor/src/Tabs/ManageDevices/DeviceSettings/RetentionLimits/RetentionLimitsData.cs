/*
 * Data holders for the retention limits editor. RecorderSummaryModel carries a recorder's name and
 * its two retention limits as display strings, raising change notices through Set on each
 * property. RetentionLimitsData bundles the data sources with the storage entries. StorageData
 * pairs a ConfigVx storage model with its DrareDor storage model.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits
{
	public class RecorderSummaryModel : NotifyPropertyChangedBase
	{
		private string _name;
		private string _reduceFramerateAfter;
		private string _deleteRecordingsAfter;

		public string Name
		{
			get => _name;
			set => Set(ref _name, value);
		}

		public string ReduceFramerateAfter
		{
			get => _reduceFramerateAfter;
			set => Set(ref _reduceFramerateAfter, value);
		}

		public string DeleteRecordingsAfter
		{
			get => _deleteRecordingsAfter;
			set => Set(ref _deleteRecordingsAfter, value);
		}

		/// <summary>
		/// The parameterless constructor leaves all three strings null until they are set.
		/// </summary>
		public RecorderSummaryModel()
		{
		}

		public RecorderSummaryModel(string name, string reduceFramerateAfter, string deleteRecordingsAfter)
		{
			Name = name;
			ReduceFramerateAfter = reduceFramerateAfter;
			DeleteRecordingsAfter = deleteRecordingsAfter;
		}
	}

	public class RetentionLimitsData
	{
		/// <summary>
		/// Both lists are stored by reference, not copied, so later changes the caller makes to
		/// them are visible here.
		/// </summary>
		public RetentionLimitsData(List<ISerDataSource> dataSources, List<StorageData> storageModels)
		{
			DataSources = dataSources;
			StorageModels = storageModels;
		}

		public List<ISerDataSource> DataSources { get; set; }
		public List<StorageData> StorageModels { get; set; }
	}

	public class StorageData
	{
		public StorageData(ConfigVxStorageModel configVxStorageModel, DrareDorDataStorageModel drareDorDataStorageModel)
		{
			ConfigVxStorageModel = configVxStorageModel;
			DrareDorDataStorageModel = drareDorDataStorageModel;
		}

		public ConfigVxStorageModel ConfigVxStorageModel { get; set; }
		public DrareDorDataStorageModel DrareDorDataStorageModel { get; set; }
	}
}
