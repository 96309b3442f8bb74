using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping.DragDropSortList
{
    public static class LaunchContentHelpers
    {
        /// <summary>
        /// Inspects only the first format the data object reports.
        /// </summary>
        public static bool IsValidLaunchContent(this DragEventArgs e)
        {
            return IsValidLaunchContent(e.Data);
        }

        public static bool IsValidLaunchContent(this IDataObject dataObject)
        {
            // An empty data object or null data is not valid launch content.
            var formats = dataObject.GetFormats();
            var data = formats.Length > 0 ? dataObject.GetData(formats[0]) : null;
            if (data != null && typeof(LaunchContent).IsAssignableFrom(data.GetType()))
            {
                return true;
            }
            // Lists are accepted when their indexer type is LaunchContent or derives from it.
            if ((data is IList) && (IsListOf(data as IList, typeof(LaunchContent))))
            {
                return true;
            }
            return false;
        }

        public static IList<LaunchContent> GetValidLaunchContent(this DragEventArgs e)
        {
            return GetValidLaunchContent(e.Data);
        }

        public static IList<LaunchContent> GetValidLaunchContent(this IDataObject dataObject)
        {
            // Returns an empty list when the data is neither a LaunchContent nor a typed list of
            // them.
            IList<LaunchContent> launchContentList = new List<LaunchContent>();
            var formats = dataObject.GetFormats();
            var data = formats.Length > 0 ? dataObject.GetData(formats[0]) : null;
            if (data != null && typeof(LaunchContent).IsAssignableFrom(data.GetType()))
            {
                launchContentList.Add(data as LaunchContent);
            }
            if ((data is IList) && (IsListOf(data as IList, typeof(LaunchContent))))
            {
                foreach (var item in (data as IList))
                {
                    launchContentList.Add(item as LaunchContent);
                }
            }
            return launchContentList;
        }

        /// <summary>
        /// Determines if the given IList implementation is a list of the type defined by compareType
        /// </summary>
        /// <param name="items"></param>
        /// <param name="compareType"></param>
        /// <returns></returns>
        public static bool IsListOf(this IList items, System.Type compareType)
        {
            if (items == null)
                return false;

            //extract the type of the IList item
            var itemType = items.GetType().IsArray ? items.GetType().GetElementType() : items.GetType().GetProperty("Item").PropertyType;
            return itemType.IsA(compareType);
        }

        /// <summary>
        /// Determines if a type is compareType, or inherits from compareType
        /// </summary>
        /// <param name="thisType"></param>
        /// <param name="compareType"></param>
        /// <returns></returns>
        public static bool IsA(this System.Type thisType, System.Type compareType)
        {
            if (thisType == compareType)
            {
                return true;
            }
            return compareType.IsAssignableFrom(thisType);
        }
    }
}
