/*
 * Rule response contract with type, category, numbering, copying and a settings validity check.
 */
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using System.ComponentModel;


namespace Dranetia.Phoenix.DrareDor.Models.Interface
{
    public interface IRuleResponse
    {
        RuleResponseType ResponseType {get;}
        CategoryType CategoryType { get; }
        int DisplayNumber { get; set; }
        string DisplayName { get; }

        IRuleResponse Clone();
        IRuleResponse Duplicate();
        bool AreSettingsValid();
    }
}
