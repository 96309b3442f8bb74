/*
 * Models a checkable, filterable parent node in a report-source tree whose children may be leaves
 * or further parent nodes. Checking a node pushes its state down to its visible children and
 * grandchildren, then asks its parent to recompute from the parent's own visible children, which
 * repeats up to the root. Filtering runs top-down through CheckVisibility: each node settles its
 * own visibility before recursing, so children can see whether their parent matched, then widens
 * IsVisibleChildOrSelf from its children and recomputes its check state. On this class
 * SetIsCheckedWithoutEvents writes the field without running OnIsCheckedChanged, which keeps the
 * downward and upward passes from re-entering each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class CountingLineReportSourceParentModel : NotifyPropertyChangedBase, IReportSourceParentTreeNode
    {
        #region Fields

        private string _caption;
        /// <summary>
        /// Nullable so the node can hold a third state besides checked and unchecked; when a parent
        /// derives its state, a null child counts as unchecked.
        /// </summary>
        private bool? _isChecked;
        private IReportSourceParentTreeNode _parent;
        private bool _isVisibleSelf = true;
        /// <summary>
        /// True when this node or any descendant passes the filter; VisibleChildren and
        /// GetIsCheckedFromVisibleChildren both filter on it, so an ancestor of a match stays shown
        /// and still counts.
        /// </summary>
        private bool _isVisibleChildOrSelf = true;
        private readonly List<IReportSourceTreeNode> _children = new List<IReportSourceTreeNode>();

        #endregion

        #region Constructors

        public CountingLineReportSourceParentModel(string id, string caption, CountingLineReportSourceParentNodeType nodeType)
        {
            SourceID = id;
            Caption = caption;
            NodeType = nodeType;
        }

        #endregion Constructors

        #region Properties

        public string SourceID { get; }

        public string Caption
        {
            get => _caption;
            set => Set(ref _caption, value);
        }

        public CountingLineReportSourceParentNodeType NodeType { get; }

        public IList<IReportSourceTreeNode> Children => _children;

        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                // OnIsCheckedChanged runs only when Set reports a change, so assigning the current
                // value starts no cascade.
                if (Set(ref _isChecked, value))
                {
                    OnIsCheckedChanged();
                }
            }
        }

        /// <summary>
        /// Pushes the new state two levels down: to each visible child and, for children that are
        /// parents, to their visible grandchildren. Hidden children keep their old state. The
        /// event-free setter is used so those nodes don't run their own cascades.
        /// </summary>
        private void OnIsCheckedChanged()
        {
            foreach (IReportSourceTreeNode child in VisibleChildren)
            {
                child.SetIsCheckedWithoutEvents(_isChecked);
                if (child is IReportSourceParentTreeNode childParent)
                {
                    foreach (IReportSourceTreeNode grandChild in childParent.VisibleChildren)
                    {
                        grandChild.SetIsCheckedWithoutEvents(_isChecked);
                    }
                }
            }

            // Once the subtree is updated, the parent recomputes from its visible children, and
            // that call keeps climbing to the root.
            Parent?.SetIsCheckedFromVisibleChildren();
        }

        public IReportSourceParentTreeNode Parent
        {
            get => _parent;
            set => Set(ref _parent, value);
        }

        public bool IsVisibleSelf
        {
            get => _isVisibleSelf;
            set => Set(ref _isVisibleSelf, value);
        }

        public bool IsVisibleChildOrSelf
        {
            get => _isVisibleChildOrSelf;
            set => Set(ref _isVisibleChildOrSelf, value);
        }

        /// <summary>
        /// Evaluated lazily on each enumeration, so it reflects the latest IsVisibleChildOrSelf
        /// values set by CheckVisibility.
        /// </summary>
        public IEnumerable<IReportSourceTreeNode> VisibleChildren => Children?.Where(c => c.IsVisibleChildOrSelf);

        #endregion Properties

        #region Methods

        /// <summary>
        /// Must be called on the root first, because each node reads its parent's already-updated
        /// IsVisibleSelf before recursing into its own children.
        /// </summary>
        public void CheckVisibility(string filterText)
        {
            // Example: with filter "door", a caption "Front Door" gives IndexOf 6, so the node is
            // visible; every descendant then passes through the parent clause. A root, having no
            // parent, depends only on the last two tests.
            IsVisibleSelf = (Parent?.IsVisibleSelf ?? false) // Make sure parent is visible
                            || filterText.IsNullOrWhitespace() // Or there is no filter text
                            || (Caption.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0); // Or the caption contains the filter text

            // Starts from the node's own match, then the loop ORs in each child, so a hidden node
            // with one matching descendant stays visible as a path to it.
            IsVisibleChildOrSelf = IsVisibleSelf;

            foreach (IReportSourceTreeNode child in Children)
            {
                // The child is checked after this node's IsVisibleSelf is set, which is what lets
                // the child's parent clause see the new value.
                child.CheckVisibility(filterText);
                IsVisibleChildOrSelf |= child.IsVisibleChildOrSelf;
            }

            // Make sure my checkbox state is set correctly since some of my children may now be hidden
            SetIsCheckedFromVisibleChildren();
        }

        /// <summary>
        /// Derives this node's state from its visible children, stores it without cascading
        /// downward, then walks the same update up through every ancestor.
        /// </summary>
        public void SetIsCheckedFromVisibleChildren()
        {
            bool? isChecked = GetIsCheckedFromVisibleChildren(Children);

            SetIsCheckedWithoutEvents(isChecked);

            Parent?.SetIsCheckedFromVisibleChildren();
        }

        /// <summary>
        /// Children hidden by the filter are ignored, and a null IsChecked is mapped to false
        /// before GetSelectionState combines the rest.
        /// </summary>
        public static bool? GetIsCheckedFromVisibleChildren(IEnumerable<IReportSourceTreeNode> children)
        {
            return children.Where(c => c.IsVisibleChildOrSelf).GetSelectionState(child => child.IsChecked ?? false);
        }

        /// <summary>
        /// Writes the field under the IsChecked property name but bypasses the IsChecked setter, so
        /// OnIsCheckedChanged does not run.
        /// </summary>
        public void SetIsCheckedWithoutEvents(bool? isChecked)
        {
            Set(ref _isChecked, isChecked, nameof(IsChecked));
        }

        public override string ToString()
        {
            // Produces "NodeType:SourceID:Caption", for example the node type name, then the id,
            // then the caption.
            return $"{NodeType}:{SourceID}:{Caption}";
        }

        /// <summary>
        /// Sorts the backing list in place, so Children and VisibleChildren see the new order at
        /// once.
        /// </summary>
        public void SortChildren()
        {
            _children.Sort(SortComparer);
        }

        /// <summary>
        /// Leaf nodes sort before parent nodes regardless of caption; two nodes of the same kind
        /// are ordered by NaturalCompare on Caption. Example: leaf "B" against parent "A" returns
        /// -1, so "B" comes first.
        /// </summary>
        private int SortComparer(IReportSourceTreeNode source1, IReportSourceTreeNode source2)
        {
            bool isParent1 = source1 is IReportSourceParentTreeNode;
            // The non-null test means isNotParent flags only real leaf nodes, not empty entries.
            bool isNotParent1 = !(source1 is IReportSourceParentTreeNode) && source1 != null;
            bool isParent2 = source2 is IReportSourceParentTreeNode;
            bool isNotParent2 = !(source2 is IReportSourceParentTreeNode) && source2 != null;

            if (isNotParent1 && isParent2)
            {
                // source1 is not a parent node and source2 is, therefore source1 goes first
                return -1;
            }
            if (isParent1 && isNotParent2)
            {
                // source2 is not a parent node and source1 is, therefore source2 goes first
                return 1;
            }

            // Otherwise they are the same type and we always want to sort by case insensitive names.
            return source1.Caption.NaturalCompare(source2.Caption);
        }

        #endregion Methods
    }
}
