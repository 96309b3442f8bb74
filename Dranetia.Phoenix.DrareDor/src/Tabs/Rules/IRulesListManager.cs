using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules
{
    /// <summary>
    /// Keeps the rules list and the selected rule for the rules tab.
    /// </summary>
    public interface IRulesListManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Master list of all of the rules.
        /// </summary>
        ObservableKeyedList<string, DrareDorRuleModel> MasterList { get; }

        /// <summary>
        /// The currently selected Rule
        /// </summary>
        DrareDorRuleModel SelectedRule { get; set; }

        /// <summary>
        /// Add a new rule to the list or updates an existing if it's there.
        /// </summary>
        /// <param name="rule">The rule to add or update in the list.</param>
        void AddOrReplace(DrareDorRuleModel rule);

        /// <summary>
        /// Add a new rule to the list or update an existing if it's there.
        /// </summary>
        /// <param name="rule">rule to be added or updated.</param>
        void AddOrUpdate(DrareDorRuleModel rule);

        /// <summary>
        /// Add a list of rule to the list.
        /// </summary>
        /// <param name="ruleList">The list of rules to add.</param>
        void Add(IList<DrareDorRuleModel> ruleList);

        /// <summary>
        /// Add a list of rule to the list.
        /// </summary>
        /// <param name="ruleList">The list of rules to add.</param>
        void Add(IList<DrareDorRuleModel> ruleList, CancellationToken token);

        /// <summary>
        /// Remove a rule from the list.
        /// </summary>
        /// <param name="ruleId">The id of the rule to remove.</param>
        void Remove(string ruleId);

        /// <summary>
        /// Clear all the rules in the MasterList.
        /// </summary>
        void Clear();

        /// <summary>
        /// Find a rule in the list.
        /// </summary>
        /// <param name="ruleId">The id of the rule to find.</param>
        /// <returns>The rule found in the list.</returns>
        DrareDorRuleModel FindRule(string ruleId);

        /// <summary>
        /// Set when the connected system is too old to support rules.
        /// </summary>
        bool IsVxVersionTooOld { get; set; }
    }
}
