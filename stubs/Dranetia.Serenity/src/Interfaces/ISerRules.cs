// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerRules
    {
        Task<string> CreateNewRule(ISerRule newSerRule);

        ISerRule GetSerNewRule();

        bool HasAddRulePermission { get; }

        List<ISerRule> Rules { get; }
    }
}
