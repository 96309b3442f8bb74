using System.Windows.Controls;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Resources
{
    /// <summary>
    /// Model for a column entry in the column header context menu
    /// </summary>
    public class ColumnMenuItemModel : SeObservableObject
    {
        public DataGridColumn DataGridColumn { get; private set; }
        public string HeaderText { get; private set; }
        public ImageSource HeaderImage { get; private set; }
        public double HeaderImageHeight { get; private set; }

        public ColumnMenuItemModel(DataGridColumn dataGridColumn)
        {
            DataGridColumn = dataGridColumn;

            // The text is the friendly name when one is set, otherwise the header text, otherwise
            // SortMemberPath when the header is null. A non-null header whose text is empty yields
            // empty text.
            var headerTitle = CustomDataGridControl.GetHeaderFriendlyName(dataGridColumn);
            // If a specific header title is not specified it will default to the column's header or sort member.
            if (headerTitle.IsNullOrEmpty())
            {
                headerTitle = dataGridColumn.Header == null ? dataGridColumn.SortMemberPath : dataGridColumn.Header.ToString();
            }
            HeaderText = headerTitle;

            HeaderImage = UXGHelper.GetNormalImage(dataGridColumn);
            // The height is read only when an image exists, otherwise it stays 0.
            if (HeaderImage != null)
            {
                HeaderImageHeight = UXGHelper.GetImageHeight(dataGridColumn);
            }
        }
    }
}
