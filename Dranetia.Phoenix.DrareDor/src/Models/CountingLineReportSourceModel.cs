/*
 * Wraps an analytic behavior as a leaf in the report source tree, exposing its id and name as a
 * source tag and holding check and filter-visibility state. Changing IsChecked asks the parent to
 * recompute its own check state from its visible children, while SetIsCheckedWithoutEvents stores
 * the state without that step; the parent drives CheckVisibility during text filtering.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class CountingLineReportSourceModel : NotifyPropertyChangedBase, ISourceTag, IReportSourceTreeNode
    {
        private readonly AnalyticBehaviorModel _analyticBehavior;
        private bool? _isChecked;
        private bool _isVisibleSelf = true;
        private bool _isVisibleChildOrSelf = true;
        private IReportSourceParentTreeNode _parent;

        public bool IsSourceAvailable { get; set; } = true;

        public CountingLineReportSourceModel(AnalyticBehaviorModel analyticBehavior)
        {
            _analyticBehavior = analyticBehavior;
        }

        public string SourceID => _analyticBehavior.Id;

        public string SourceName => _analyticBehavior.Name;

        public string SourceProperty => null;

        public string SourceNameWithProperty => this.SourceName;

        public string SourceImageIconName => string.Empty;

        #region Implementing IReportSourceTreeNode

        public string Caption => SourceName;

        public IReportSourceParentTreeNode Parent
        {
            get { return _parent; }
            set { Set(ref _parent, value); }
        }

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The parent is told only when the value actually changes, so setting the same
                // state again does not trigger a recalculation up the tree.
                if (Set(ref _isChecked, value))
                    OnIsCheckedChanged();
            }
        }

        private void OnIsCheckedChanged()
        {
            Parent?.SetIsCheckedFromVisibleChildren();
        }

        /// <summary>
        /// Stores the state under the IsChecked property name but bypasses OnIsCheckedChanged, so
        /// the parent is not recalculated.
        /// </summary>
        public void SetIsCheckedWithoutEvents(bool? isChecked)
        {
            Set(ref _isChecked, isChecked, nameof(IsChecked));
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
        /// Called by owning parent to check visiblity based on filter text
        /// </summary>
        /// <param name="filterText"></param>
        public void CheckVisibility(string filterText)
        {
            // A leaf stays visible when its parent matched, when no filter is given, or when its
            // caption contains the text ignoring case; for example, filter "door" keeps caption
            // "Front Door" visible.
            IsVisibleSelf = (Parent?.IsVisibleSelf ?? false) ||
                     filterText.IsNullOrWhitespace() ||
                     Caption.IndexOf(filterText, System.StringComparison.CurrentCultureIgnoreCase) >= 0;
            // A leaf has no children, so the child-or-self flag just mirrors its own visibility.
            IsVisibleChildOrSelf = IsVisibleSelf;
        }
        #endregion

        public bool IsFilterByText(string filterText)
        {
            // Unlike CheckVisibility, this trims the text and ignores the parent, and an empty or
            // null name never matches.
            var searchText = filterText.Trim();
            return SourceName.HasValue() && SourceName.IndexOf(searchText, System.StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        public override string ToString()
        {
            return this.SourceID + ":" + this.Caption;
        }
    }
}
