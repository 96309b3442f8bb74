/*
 * Orders recipient tag objects by the name taken from their user data, using a natural comparison.
 * An object that is not a RuleRecipientTagModel is compared with a null name.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    using System.Collections;
    using System.Collections.Generic;

    using Dranetia.Phoenix.Common.Extensions;

    public class UserListTagSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            var lhs = (x as RuleRecipientTagModel)?.GetNameFromUserData();
            var rhs = (y as RuleRecipientTagModel)?.GetNameFromUserData();
            return lhs.NaturalCompare(rhs);
        }
    }
}
