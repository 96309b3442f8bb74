using Dranetia.Serenity.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{

    /// <summary>
    /// Application start-up, exit and export cancellation.
    /// </summary>
    public interface IApplicationLifecycle
    {
        /// <summary>
        /// Cancels all downloading/converting/zipping
        /// </summary>
        void CancelAllDownloadingExports();

        /// <summary>
        /// Determines is its safe to log off or exit application. If there is any download/conversion/zip
        /// occuring then it warns the user about the loss of data and allows him to take decision.
        /// </summary>
        /// <returns><bool isSafe, string message></returns>
        Tuple<bool, string> IsReadyToLogOffOrExitApplication();

        /// <summary>
        /// Prompts the user asking whether he is really sure about exiting the application. If the timer
        /// minimize button or key is pressed, then we avoid the prompt and just switch to queued mode.
        /// </summary>
        void PromptToExitApplication(Window ownerWindow = null);

        /// <summary>
        /// Shutsdown the application after prompting the user if there are any pending exports.
        /// </summary>
        void ShutdownApplication();

        /// <summary>
        /// Called to start up the application prior to any windows.  Creates any internal objects, and prompts user to log in
        /// </summary>
        Task Startup();
    }
}
