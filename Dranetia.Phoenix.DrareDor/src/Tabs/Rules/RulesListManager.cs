/*
 * Holds the rules keyed by Id in an observable list and exposes the selected rule and an
 * old-version flag as change-notifying properties. Incoming rules go through AddOrUpdate, which
 * merges into an existing entry with the same key through Update, or through AddOrReplace, which
 * swaps in the new entry object. The list-based Add overloads feed each item to AddOrUpdate in
 * order.
 */
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using System.Collections.Generic;
using System.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules
{
    /// <summary>
    /// The rules list manager class.
    /// </summary>
    public class RulesListManager : SeObservableObject, IRulesListManager
    {
        private DrareDorRuleModel _selectedRule;
        private bool _isVxVersionTooOld;

        /// <summary>
        /// Gets the current master list.
        /// </summary>
        public ObservableKeyedList<string, DrareDorRuleModel> MasterList { get; } = new ObservableKeyedList<string, DrareDorRuleModel>(rule => rule.Id);
        /// <summary>
        /// Gets or sets the currently selected rule.
        /// </summary>
        public DrareDorRuleModel SelectedRule { get => _selectedRule; set => Set(ref _selectedRule, value); }

        /// <summary>
        /// <see cref="IRulesListManager.IsVxVersionTooOld"/>.
        /// </summary>
        public bool IsVxVersionTooOld { get => _isVxVersionTooOld; set => Set(ref _isVxVersionTooOld, value); }

        /// <summary>
        /// <see cref="IRulesListManager.AddOrReplace(DrareDorRuleModel)"/>.
        /// </summary>
        public void AddOrReplace(DrareDorRuleModel rule)
        {
            Verify.IsNotNull(rule, nameof(rule));

            // KeySelector is the rule => rule.Id lambda given to MasterList, so this lookup
            // matches by Id.
            if (MasterList.TryGetValue(MasterList.KeySelector(rule), out DrareDorRuleModel oldRule))
            {
                try
                {
                    // Remove and Add run with notifications disabled, and the finally block turns
                    // them back on even if either call throws.
                    MasterList.DisableNotifications();
                    MasterList.Remove(oldRule);
                    // The new object takes the key and the old instance is dropped rather than
                    // changed, unlike AddOrUpdate.
                    MasterList.Add(rule);
                }
                finally
                {
                    MasterList.EnableNotifications();
                }
            }
            else
            {
                MasterList.Add(rule);
            }
        }

        /// <summary>
        /// <see cref="IRulesListManager.AddOrUpdate(DrareDorRuleModel)"/>.
        /// </summary>
        public void AddOrUpdate(DrareDorRuleModel rule)
        {
            Verify.IsNotNull(rule, nameof(rule));

            if (MasterList.TryGetValue(MasterList.KeySelector(rule), out DrareDorRuleModel existingRule))
            {
                // The existing instance is kept and updated from the incoming one, so references
                // to it held elsewhere, such as SelectedRule, still point at the live entry; the
                // incoming object itself is not stored.
                existingRule.Update(rule);
                return;
            }

            MasterList.Add(rule);
        }

        /// <summary>
        /// <see cref="IRulesListManager.Add(IList{DrareDorRuleModel}, CancellationToken)"/>.
        /// </summary>
        public void Add(IList<DrareDorRuleModel> ruleList, CancellationToken token)
        {
            Verify.IsNotNull(ruleList, nameof(ruleList));

            foreach (DrareDorRuleModel item in ruleList)
            {
                // Cancellation is checked before each item, so rules already merged stay in the
                // list: if it is cancelled after 3 of 10, the first 3 remain and no error is
                // raised.
                if (token.IsCancellationRequested)
                {
                    break;
                }
                AddOrUpdate(item);
            }
        }

        /// <summary>
        /// <see cref="IRulesListManager.Add(IList{DrareDorRuleModel})"/>.
        /// </summary>
        public void Add(IList<DrareDorRuleModel> ruleList)
        {
            Verify.IsNotNull(ruleList, nameof(ruleList));

            foreach (DrareDorRuleModel item in ruleList)
            {
                AddOrUpdate(item);
            }
        }

        /// <summary>
        /// <see cref="IRulesListManager.Remove(string)"/>.
        /// </summary>
        public void Remove(string ruleId)
        {
            MasterList.RemoveKey(ruleId);
        }

        /// <summary>
        /// <see cref="IRulesListManager.Clear"/>.
        /// </summary>
        public void Clear()
        {
            MasterList.Clear();
        }

        /// <summary>
        /// <see cref="IRulesListManager.FindRule(string)"/>.
        /// </summary>
        public DrareDorRuleModel FindRule(string ruleId)
        {
            // ContainsKey is checked first so an unknown Id yields null instead of indexing a
            // missing key.
            return MasterList.ContainsKey(ruleId) ? MasterList[ruleId] : null;
        }
    }
}
