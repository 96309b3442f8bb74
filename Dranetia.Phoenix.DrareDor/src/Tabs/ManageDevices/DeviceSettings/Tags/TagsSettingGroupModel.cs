/*
 * Builds the tag sections shown in device settings; each section is a DeviceSettingGroupModel
 * whose only child is a TagsSettingGroupModel holding the tags. For a single selection, it fetches
 * tags for the resource and then for each of its data sources, one section each, in sort order.
 * For a multi selection, it keeps for each kind only the tags shared by every resource of that
 * kind, and marks a section as mixed when some tags are not shared. Both builders append to the
 * caller's list and return without adding anything when the client is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Tags
{
	internal class TagsSettingGroupModel : DeviceSettingGroupModel
	{
		private IList<DrareDorTagModel> _tags;
		private bool _hasMixedValues;

		public IList<DrareDorTagModel> Tags
		{
			get => _tags;
			set => Set(ref _tags, value);
		}

		public bool HasMixedValues
		{
			get => _hasMixedValues;
			set => Set(ref _hasMixedValues, value);
		}

		/// <summary>
		/// The first section uses the generic device label for a DrareDorDeviceModel and the
		/// display name for any other resource. It gets sort index 0, and each data source section
		/// takes the next index, so a resource with two data sources yields indices 0, 1 and 2.
		/// Cancellation is checked before each data source fetch.
		/// </summary>
		public static async Task CreateGroupsForSingleSelection(ISerenityClientService serenityClient,
			IList<DeviceSettingModel> groupsOfTags, ICanConfig resource, CancellationToken cancellationToken)
		{
			if (serenityClient is null)
			{
				return;
			}

			short currentSortIndex = 0;

			var text = resource is DrareDorDeviceModel ? PhoenixStrings.DeviceLabel : resource.DisplayName;

			var tags = await serenityClient.GetResourceTags(resource.ID);
			var sectionName = text;
			var modelTags = tags;
			var tagSection = CreateTagsGroup(sectionName, modelTags, currentSortIndex++, false);

			groupsOfTags.Add(tagSection);

			if (resource.DataSources is not null)
			{
				foreach (var datasource in resource.DataSources)
				{
					cancellationToken.ThrowIfCancellationRequested();

					text = datasource.Name;

					// An audio source that shares its name with a video source gets a type suffix,
					// so the two sections can be told apart.
					text = VMS14135AudioSourceNameHack(datasource, resource.DataSources);

					tags = await serenityClient.GetResourceTags(datasource.ID);
					var sectionName1 = text;
					var modelTags1 = tags;
					var tagSection1 = CreateTagsGroup(sectionName1, modelTags1, currentSortIndex++, false);

					groupsOfTags.Add(tagSection1);
				}
			}
		}
		/// <summary>
		/// Appends the audio type label when an audio source shares its name with a video source.
		/// </summary>
		private static string VMS14135AudioSourceNameHack(DrareDorDataSourceModel dataSource, IList<DrareDorDataSourceModel> allDataSources)
		{
			// Names are compared with string.Equals, which is ordinal and case-sensitive, so
			// "Front" and "front" are not treated as the same name.
			var result = dataSource.Name;
			if (dataSource.Type == DataSourceType.AUDIO &&
				allDataSources.Any(ds => ds.Type == DataSourceType.VIDEO && ds.Name.Equals(dataSource.Name)))
			{
				result += " (" + PhoenixStrings.ModelDataSourceTypeAUDIOText + ")";
			}

			return result;
		}

		public static async Task CreateGroupsForMultiSelection(ISerenityClientService serenityClient,
			IList<DeviceSettingModel> groupsOfTags, IList<ICanConfig> resources, CancellationToken cancellationToken)
		{
			if (serenityClient is null)
			{
				return;
			}

			short currentSortIndex = 0;

			// Each set stays null until the first resource of that kind is seen. A kind absent
			// from the selection therefore produces no section, while a kind whose resources have
			// no tags produces an empty section.
			HashSet<DrareDorTagModel> deviceTags = null;
			HashSet<DrareDorTagModel> datasourceTags = null;
			HashSet<DrareDorTagModel> alarmTags = null;
			HashSet<DrareDorTagModel> relayTags = null;
			HashSet<DrareDorTagModel> accessPointTags = null;

			// Largest tag count seen for each kind; it is compared with the intersection size
			// afterward to detect tags that not every resource has.
			int maxNumberOfDeviceTags = 0, maxNumberOfDatasourceTags = 0, maxNumberOfAlarmTags = 0, maxNumberOfRelayTags = 0, maxNumberOfAccessPointTags = 0;

			foreach (var resource in resources)
			{
				cancellationToken.ThrowIfCancellationRequested();

				var tags = await serenityClient.GetResourceTags(resource.ID);

				// A resource that matches none of the specific model types counts as a device.
				if (resource is DrareDorDataSourceModel)
				{
					maxNumberOfDatasourceTags = maxNumberOfDatasourceTags > tags.Count ? maxNumberOfDatasourceTags : tags.Count;
					datasourceTags = GetTagsIntersection(datasourceTags, tags);
				}
				else if(resource is DrareDorAlarmInputModel)
				{
					maxNumberOfAlarmTags = maxNumberOfAlarmTags > tags.Count ? maxNumberOfAlarmTags : tags.Count;
					alarmTags = GetTagsIntersection(alarmTags, tags);
				}
				else if(resource is DrareDorRelayOutputModel)
				{
					maxNumberOfRelayTags = maxNumberOfRelayTags > tags.Count ? maxNumberOfRelayTags : tags.Count;
					relayTags = GetTagsIntersection(relayTags, tags);
				}
				else if(resource is DrareDorAccessPointModel)
				{
					maxNumberOfAccessPointTags = maxNumberOfAccessPointTags > tags.Count ? maxNumberOfAccessPointTags : tags.Count;
					accessPointTags = GetTagsIntersection(accessPointTags, tags);
				}
				else
				{
					maxNumberOfDeviceTags = maxNumberOfDeviceTags > tags.Count ? maxNumberOfDeviceTags : tags.Count;
					deviceTags = GetTagsIntersection(deviceTags, tags);
				}

				// A resource's own data sources feed the same data source intersection as directly
				// selected data sources.
				foreach (var dataSource in resource.DataSources)
				{
					cancellationToken.ThrowIfCancellationRequested();

					tags = await serenityClient.GetResourceTags(dataSource.ID);

					maxNumberOfDatasourceTags = maxNumberOfDatasourceTags > tags.Count ? maxNumberOfDatasourceTags : tags.Count;
					datasourceTags = GetTagsIntersection(datasourceTags, tags);
				}
			}

			if (deviceTags != null)
			{
				// Example: device tag sets {A, B} and {A} intersect to {A}, so the count is 1 and
				// the max is 2, and the section is marked mixed. Sets {A, B} and {C, D} give an
				// empty intersection against a max of 2, so they are also mixed. A max of 0 means
				// no device has tags, and that case is never mixed.
				bool hasMixedValues = maxNumberOfDeviceTags > 0 && deviceTags.Count != maxNumberOfDeviceTags;

				var deviceSection = CreateTagsGroup(PhoenixStrings.Devices, deviceTags.ToList(),
					currentSortIndex, hasMixedValues);

				groupsOfTags.Add(deviceSection);
			}

			if (datasourceTags != null)
			{
				bool hasMixedValues = maxNumberOfDatasourceTags > 0 && datasourceTags.Count != maxNumberOfDatasourceTags;

				var datasourceSection = CreateTagsGroup(PhoenixStrings.DataSourcesLabel,
					datasourceTags.ToList(), currentSortIndex++, hasMixedValues);

				groupsOfTags.Add(datasourceSection);
			}
			if (alarmTags != null)
			{
				bool hasMixedValues = maxNumberOfAlarmTags > 0 && alarmTags.Count != maxNumberOfAlarmTags;

				var sectionsAlarm = CreateTagsGroup(PhoenixStrings.AlarmsLabel,
					alarmTags.ToList(), currentSortIndex++, hasMixedValues);

				groupsOfTags.Add(sectionsAlarm);
			}
			if (relayTags != null)
			{
				bool hasMixedValues = maxNumberOfRelayTags > 0 && relayTags.Count != maxNumberOfRelayTags;

				var sectionsRelay = CreateTagsGroup(PhoenixStrings.RelaysLabel,
					relayTags.ToList(), currentSortIndex++, hasMixedValues);

				groupsOfTags.Add(sectionsRelay);
			}
			if (accessPointTags != null)
			{
				bool hasMixedValues = maxNumberOfAccessPointTags > 0 && accessPointTags.Count != maxNumberOfAccessPointTags;

				var sectionsAccessPoint = CreateTagsGroup(PhoenixStrings.AccessPointsLabel,
					accessPointTags.ToList(), currentSortIndex++, hasMixedValues);

				groupsOfTags.Add(sectionsAccessPoint);
			}
		}

		/// <summary>
		/// Wraps the tags in a group with one TagsSettingGroupModel child, SaveMethod NONE and no
		/// parent group.
		/// </summary>
		private static DeviceSettingGroupModel CreateTagsGroup(string name, IList<DrareDorTagModel> tags, short sortIndex, bool hasMixedValues)
		{
			var tagsSetting = new TagsSettingGroupModel
			{
				Tags = tags,
				HasMixedValues = hasMixedValues
			};

			var childSettings = new List<DeviceSettingModel> { tagsSetting };

			return new DeviceSettingGroupModel
			{
				Name = name,
				ChildSettings = childSettings,
				SortIndex = sortIndex,
				SaveMethod = SaveMethod.NONE,
				ParentGroup = null,
				ParentGroupName = null
			};
		}

		/// <summary>
		/// The first call seeds a new set from the list, and each later call narrows that same set
		/// in place and returns it. Tag equality follows DrareDorTagModel's Equals and GetHashCode.
		/// </summary>
		public static HashSet<DrareDorTagModel> GetTagsIntersection(HashSet<DrareDorTagModel> tagsHash, IList<DrareDorTagModel> tagsList)
		{
			if (tagsHash is not null)
			{
				tagsHash.IntersectWith(tagsList);
			}
			else
			{
				tagsHash = new HashSet<DrareDorTagModel>(tagsList);
			}

			return tagsHash;
		}
	}
}
