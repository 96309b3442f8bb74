/*
 * Tree node with children, a visible subset of them, and operations for check state and sorting.
 */
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Models.Interface
{
    public interface IReportSourceParentTreeNode : IReportSourceTreeNode
    {
        IList<IReportSourceTreeNode> Children { get; }
        IEnumerable<IReportSourceTreeNode> VisibleChildren { get; }

        void SetIsCheckedFromVisibleChildren();
        void SortChildren();
    }
}
