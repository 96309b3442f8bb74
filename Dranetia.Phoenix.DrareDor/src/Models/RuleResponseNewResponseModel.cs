/*
 * Placeholder response of the NewResponse type that carries no settings and is always valid.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class RuleResponseNewResponseModel : NotifyPropertyChangedBase, IRuleResponse
    {
        public RuleResponseType ResponseType { get; } = RuleResponseType.NewResponse;
        public RuleResponseNewResponseModel() {
        }

        /// <summary>
        /// Never assigned, so it keeps the enum's default value.
        /// </summary>
        public CategoryType CategoryType { get; }

        public int DisplayNumber { get; set; }

        public string DisplayName => PhoenixStrings.ResponseTypeNew;

        public bool AreSettingsValid()
        {
            return true;
        }

        /// <summary>
        /// Returns a fresh instance, so DisplayNumber is not copied; Duplicate behaves the same
        /// way.
        /// </summary>
        public IRuleResponse Clone()
        {
            return new RuleResponseNewResponseModel();
        }

        public IRuleResponse Duplicate()
        {
            return Clone();
        }
    }
}
