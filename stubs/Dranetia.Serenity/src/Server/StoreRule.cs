// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the rules of a system (triggers, responses,
// time tables) and the link that adds one.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    /// <summary>A rule: kept as the client sets it when saved; deleting it removes it from the system.</summary>
    public class StoreRule : ModifiableResource, ISerRule
    {
        internal StoreRule(SerenityStore store)
        {
            Store = store;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public List<SerResourceBase> Responses { get; } = new List<SerResourceBase>();

        public List<string> TimeTableIds { get; set; }

        public IList<ISerRuleTrigger> Triggers { get; } = new List<ISerRuleTrigger>();

        public ISerRuleTrigger GetNewSerRuleTrigger(string situationType, List<SerResourceRef> resourceRefs) => new Trigger(situationType, resourceRefs);

        /// <summary>The system's time tables that the rule names.</summary>
        public Task<List<ISerTimeTable>> GetTimeTablesAsync() =>
            Task.FromResult(Store.TimeTables().Where(t => TimeTableIds?.Contains(t.Id) == true).Cast<ISerTimeTable>().ToList());

        internal override bool SaveToStore() => Store.Save(this, Store.RuleList, "rule", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.RuleList, "rule", Id);

        private class Trigger : ISerRuleTrigger
        {
            internal Trigger(string situationType, List<SerResourceRef> resourceRefs)
            {
                SituationType = situationType;
                ResourceRefs = resourceRefs ?? new List<SerResourceRef>();
            }

            public List<SerResourceRef> ResourceRefs { get; }

            public string SituationType { get; }
        }
    }

    /// <summary>The system's rules; adding one takes the ManageRules permission of the session's user.</summary>
    public class StoreRules : ISerRules
    {
        private readonly SerenityStore _store;
        private readonly StoreUser _user;

        internal StoreRules(SerenityStore store, StoreUser user)
        {
            _store = store;
            _user = user;
        }

        public bool HasAddRulePermission => _user.Holds(PermissionId.ManageRules);

        public List<ISerRule> Rules => _store.Rules().Cast<ISerRule>().ToList();

        public ISerRule GetSerNewRule() => new StoreRule(_store);

        /// <summary>Saves the new rule and answers its id; a rule of another system is refused (null).</summary>
        public async Task<string> CreateNewRule(ISerRule newSerRule) =>
            newSerRule is StoreRule rule && rule.Store == _store && await rule.SaveAsync() ? rule.Id : null;
    }
}
