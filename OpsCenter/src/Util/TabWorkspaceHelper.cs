using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The owner categories that the saved tab and workspace lists filter by: all views, the user's own views, and the
    /// shared (global) views.
    /// </summary>
    public class TabWorkspaceHelper
    {
        public const int AllCategoryIndex = 0;
        public const int MineCategoryIndex = 1;
        public const int SharedCategoryIndex = 2;

        public List<string> GetCategories(bool multiSite)
        {
            return new List<string> { "All", "Mine", "Shared" };
        }

        /// <summary>The category shown when no filter is set: all views.</summary>
        public int GetDefaultCategoryIndex(bool multiSite)
        {
            return AllCategoryIndex;
        }

        /// <summary>Whether a view of this owner is in the category (a view with no owner is shared).</summary>
        public bool SelectedCategoryFilterPredicate(int categoryIndex, string owner, string userUpn, bool multiSite)
        {
            switch (categoryIndex)
            {
                case MineCategoryIndex:
                    return !string.IsNullOrEmpty(owner) && string.Equals(owner, userUpn, StringComparison.OrdinalIgnoreCase);
                case SharedCategoryIndex:
                    return string.IsNullOrEmpty(owner);
                default:
                    return true;
            }
        }
    }
}
