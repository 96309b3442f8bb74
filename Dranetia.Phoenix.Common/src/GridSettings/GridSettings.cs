using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.GridSettings
{
    /// <summary>The layout of one grid column that the user arranged: its place, width, sort and visibility.</summary>
    [DataContract(Namespace = "")]
    public class ColumnSettings
    {
        public ColumnSettings(string header, double width, DataGridLengthUnitType widthType, int displayIndex, ListSortDirection? sortDirection, Visibility visibility)
        {
            Header = header;
            Width = width;
            WidthType = widthType;
            DisplayIndex = displayIndex;
            SortDirection = sortDirection;
            Visibility = visibility;
        }

        [DataMember] public string Header { get; set; }

        [DataMember] public double Width { get; set; }

        [DataMember] public DataGridLengthUnitType WidthType { get; set; }

        [DataMember] public int DisplayIndex { get; set; }

        [DataMember] public ListSortDirection? SortDirection { get; set; }

        [DataMember] public Visibility Visibility { get; set; }
    }

    /// <summary>The column layouts of the device-management grids, kept between runs.</summary>
    [DataContract(Namespace = "")]
    public class GridColumnSettings
    {
        [DataMember] public List<ColumnSettings> DevicesGridColumnSettings { get; set; }

        [DataMember] public List<ColumnSettings> DataSourceGridColumnSettings { get; set; }

        [DataMember] public List<ColumnSettings> DeviceIoGridColumnSettings { get; set; }

        [DataMember] public List<ColumnSettings> AccessPointGridColumnSettings { get; set; }
    }

    /// <summary>How one grid is sorted: by its sort descriptions, or by a custom comparer on one column.</summary>
    [DataContract(Namespace = "")]
    public class SortSettings
    {
        public SortSettings(bool isCustomSort, List<SortDescription> sortDescriptions, ListSortDirection sortDirection, string comparer, string columnHeader)
        {
            IsCustomSort = isCustomSort;
            SortDescriptions = sortDescriptions;
            SortDirection = sortDirection;
            Comparer = comparer;
            ColumnHeader = columnHeader;
        }

        [DataMember] public bool IsCustomSort { get; set; }

        [DataMember] public List<SortDescription> SortDescriptions { get; set; }

        [DataMember] public ListSortDirection SortDirection { get; set; }

        /// <summary>The type name of the custom comparer.</summary>
        [DataMember] public string Comparer { get; set; }

        [DataMember] public string ColumnHeader { get; set; }
    }

    /// <summary>The sorts of the device-management grids, kept between runs.</summary>
    [DataContract(Namespace = "")]
    public class GridSortSettings
    {
        [DataMember] public SortSettings DevicesGridSortSettings { get; set; }

        [DataMember] public SortSettings DataSourceGridSortSettings { get; set; }

        [DataMember] public SortSettings DeviceIoGridSortSettings { get; set; }

        [DataMember] public SortSettings AccessPointsGridSortSettings { get; set; }
    }
}
