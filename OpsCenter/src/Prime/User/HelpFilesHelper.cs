using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Util;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Dranetia.Phoenix.UI.Prime.User
{
    public interface IHelpFilesLocations
    {
        string KeyboardShortcutFilePath { get; }
        string OcHelpFilePath { get; }
        string AssemblyPath { get; }

        bool HelpFileExists(string filePath);
    }

    public class HelpFilesLocations : IHelpFilesLocations
    {
        /// <summary>
        /// {0} is filled with a culture name such as "en-US".
        /// </summary>
        public string KeyboardShortcutFilePath => "HelpFiles\\PredefinedKeyboardShortcuts.{0}.xps";
        public string OcHelpFilePath => "HelpFiles\\OpCenterClient.{0}.xps";

        /// <summary>
        /// The help paths are relative to the folder of the running assembly.
        /// </summary>
        public string AssemblyPath => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public bool HelpFileExists(string filePath) => File.Exists(filePath);
    }

    /// <summary>
    /// Open the appropriate help file (XPS) file in its own window
    /// </summary>
    public class HelpFilesHelper : IHelpFilesHelper
    {
        // When the thread culture language is not found, the default to use
        private const string DEFAULT_UI_CULTURE = "en-US";
        readonly IGlobalWindowManager _globalWindowManager;
        readonly IHelpFilesLocations _helpFilesLocations;

        public HelpFilesHelper(IGlobalWindowManager globalWindowManager, IHelpFilesLocations helpFilesLocations)
        {
            _globalWindowManager = globalWindowManager;
            _helpFilesLocations = helpFilesLocations;
        }

        public void ShowKeyboardShortcutsHelp()
        {
            LoadAndShowHelpWindow(_helpFilesLocations.KeyboardShortcutFilePath);
        }

        public void ShowHelpMenuHelp()
        {
            LoadAndShowHelpWindow(_helpFilesLocations.OcHelpFilePath);
        }

        private void LoadAndShowHelpWindow(string helpFilePath)
        {
            // Build an XPS file path based on the current thread's language
            string threadUiCulture = Thread.CurrentThread.CurrentUICulture.Name;
            string installedHelpFilePath = string.Format(helpFilePath, threadUiCulture);
            string fullHelpFilePath = Path.Combine(_helpFilesLocations.AssemblyPath, installedHelpFilePath);

            // Hard code a default in case language file not found
            string helpFilePathDefault = string.Format(helpFilePath, DEFAULT_UI_CULTURE);
            string fullHelpFilePathDefault = Path.Combine(_helpFilesLocations.AssemblyPath, helpFilePathDefault);

            // Verify the file exists for this culture; if not, try its default.
            if (!_helpFilesLocations.HelpFileExists(fullHelpFilePath))
            {
                Log.DebugFormat2("Cannot find help file {0}, trying default culture {1}", fullHelpFilePath, DEFAULT_UI_CULTURE);
                if (!_helpFilesLocations.HelpFileExists(fullHelpFilePathDefault))
                {
                    Log.DebugFormat1("Cannot find help file {0}", fullHelpFilePathDefault);
                    return;
                }
                fullHelpFilePath = fullHelpFilePathDefault;
            }

            // Show the document viewer window
            _globalWindowManager.ShowDocumentViewerWindow(fullHelpFilePath, fullHelpFilePathDefault);
        }
    }
}
