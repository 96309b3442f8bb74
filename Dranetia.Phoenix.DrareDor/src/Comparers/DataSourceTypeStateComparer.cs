/*
 * Orders data sources, given bare or wrapped in a SelectionItem, into fixed groups: audio only,
 * fixed, PTZ, then immersive. Within each group, online sources sort before offline ones. Each
 * side is mapped to a SortOrder value, and the two numbers are compared.
 */
using System;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class DataSourceTypeStateComparer : ISourceObjectComparer
    {
        /// <summary>
        /// The numeric values set the final order, so renumbering them reorders every list that
        /// uses this comparer.
        /// </summary>
        enum SortOrder
        {
            AUDIO_ONLINE = 0,
            AUDIO_OFFLINE = 1,
            FIXED_ONLINE = 2,
            FIXED_OFFLINE = 3,
            PTZ_ONLINE = 4,
            PTZ_OFFLINE = 5,
            IMMERSIVE_ONLINE = 6,
            IMMERSIVE_OFFLINE = 7
        }

        #region IComparer
        public int Compare(object x, object y)
        {
            // Accepts either the model itself or a SelectionItem that wraps it, so the same
            // comparer serves plain lists and selection lists.
            var xModel = x as DrareDorDataSourceModel;
            if (xModel == null)
            {
                xModel = (x as SelectionItem<DrareDorDataSourceModel>)?.Element;
            }

            var yModel = y as DrareDorDataSourceModel;
            if (yModel == null)
            {
                yModel = (y as SelectionItem<DrareDorDataSourceModel>)?.Element;
            }

            return GetSortOrder(xModel).CompareTo(GetSortOrder(yModel));
        }

        private SortOrder GetSortOrder(DrareDorDataSourceModel dataSource)
        {
            var online = dataSource.IsOnline;
            var ptz = dataSource.IsPTZ;
            var immersive = dataSource.IsImmersive;

            // The order of these checks matters. Audio-only wins over the immersive and PTZ flags,
            // and immersive wins over PTZ. For example, an online PTZ source flagged immersive
            // maps to IMMERSIVE_ONLINE (6), not PTZ_ONLINE (4).
            if (dataSource.Type == DataSourceType.AudioOnly)
            {
                return online ? SortOrder.AUDIO_ONLINE : SortOrder.AUDIO_OFFLINE;
            }
            else if (immersive)
            {
                return online ? SortOrder.IMMERSIVE_ONLINE : SortOrder.IMMERSIVE_OFFLINE;
            }
            else
            {
                if (ptz)
                {
                    return online ? SortOrder.PTZ_ONLINE : SortOrder.PTZ_OFFLINE;
                }

                return online ? SortOrder.FIXED_ONLINE : SortOrder.FIXED_OFFLINE;
            }
        }
        #endregion
    }

}
