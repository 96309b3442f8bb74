/*
 * Report tree node with a caption, a parent link, a three-state check and visibility filtering by
 * text.
 */
namespace Dranetia.Phoenix.DrareDor.Models.Interface
{
    public interface IReportSourceTreeNode
    {
        string SourceID { get; }
        string Caption { get; }

        IReportSourceParentTreeNode Parent { get; set; }
        bool? IsChecked { get; set; }

        /// <summary>
        /// Sets the check state without raising the change notifications that the IsChecked setter
        /// may raise.
        /// </summary>
        void SetIsCheckedWithoutEvents(bool? isChecked);

        bool IsVisibleSelf{ get; }
        bool IsVisibleChildOrSelf{ get; }
        void CheckVisibility(string filterText);
    }
}
