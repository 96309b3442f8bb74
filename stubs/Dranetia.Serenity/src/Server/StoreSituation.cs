// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a kind of event a system knows.
namespace Dranetia.Serenity.Server
{
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreSituation : ModifiableResource, ISerSituation
    {
        internal StoreSituation(SerenityStore store, string situationType, string name)
        {
            Store = store;
            SituationType = situationType;
            Name = name;
        }

        public string SituationType { get; set; }

        public string Name { get; set; }

        public bool Notify { get; set; }

        public bool AckNeeded { get; set; }

        internal override bool SaveToStore() => Store.Save(this, Store.SituationList, "situation", SituationType, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.SituationList, "situation", SituationType);
    }
}
