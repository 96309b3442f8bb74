using Dranetia.Phoenix.DrareDor.Models.Interface;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses
{
    /// <summary>
    /// Settings editor for one rule response; call Initialize first, then AreSettingsValid, then
    /// FinalizeChangesToResponse.
    /// </summary>
    public interface IResponseSettingsViewModel
    {
        /// <summary>
        /// Called to initialize the response settings with a specific response
        /// </summary>
        /// <param name="response">the response to initialize with</param>
        Task Initialize(IRuleResponse response);

        /// <summary>
        /// Called to finalize changes in the response settings and update the underlying response model
        /// </summary>
        void FinalizeChangesToResponse();

        /// <summary>
        /// Validates the changes in the response settings
        /// </summary>
        /// <returns>true if there's nothing wrong with the settings</returns>
        bool AreSettingsValid();
    }
}
