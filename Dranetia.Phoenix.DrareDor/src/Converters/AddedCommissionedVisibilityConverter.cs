/*
 * Works out which one of four add/commission states a device is in from five bound values, and
 * shows an element only when that state matches the enum name passed as the converter parameter.
 * Outside VX site view every VX-only flag stays false, so only NOT_APPLICABLE holds.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Converters
{
	public class AddedCommissionedVisibilityConverter : DranetiaBaseValueConverter, IMultiValueConverter
	{
		public enum AddedCommissionedObjectType
		{
			ADDED,
			COMMISSIONED,
			NOT_ADDED_TO_SYSTEM,
			NOT_APPLICABLE
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var isAdded = GetValueOrDefault(values[0], false);
			var isCommissioned = GetValueOrDefault(values[1], false);
			var siteId = GetValueOrDefault(values[2], string.Empty);
			var deviceSiteId = GetValueOrDefault(values[3], string.Empty);
			var isInVxMode = GetValueOrDefault(values[4], ViewContexts.LOCAL_NETWORK) == ViewContexts.VX_SITE;

			// In VX mode exactly one of the next four flags ends up true. For example, added and
			// commissioned with equal site ids makes addedButNotCommissioned false, so
			// isCommissionedForAnotherSite is true and the rest are false. Added but not
			// commissioned with equal site ids gives isAddedAndCommissioned. Added with differing
			// site ids gives notAddedToSystem.
			var addedButNotCommissioned = isInVxMode && isAdded && !string.Equals(siteId, deviceSiteId);
			var isCommissionedForAnotherSite = isInVxMode && isCommissioned && !addedButNotCommissioned;
			var isAddedAndCommissioned = isInVxMode && isAdded && !isCommissionedForAnotherSite && !addedButNotCommissioned;
			var notAddedToSystem = (isInVxMode && !isAddedAndCommissioned && !isCommissionedForAnotherSite) || addedButNotCommissioned;
			var notApplicable = !isCommissionedForAnotherSite && !isAddedAndCommissioned && !notAddedToSystem;

			var objType = ParseEnum<AddedCommissionedObjectType>(parameter);
			var isVisible = false;
			switch (objType)
			{
				case AddedCommissionedObjectType.ADDED:
					isVisible = isAddedAndCommissioned;
					break;

				case AddedCommissionedObjectType.COMMISSIONED:
					isVisible = isCommissionedForAnotherSite;
					break;

				case AddedCommissionedObjectType.NOT_ADDED_TO_SYSTEM:
					isVisible = notAddedToSystem;
					break;

				case AddedCommissionedObjectType.NOT_APPLICABLE:
					isVisible = notApplicable;
					break;

				default:
					// A parameter that matches none of the four members leaves the target property
					// unchanged instead of collapsing it.
					return System.Windows.Data.Binding.DoNothing;
			}
			return isVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
