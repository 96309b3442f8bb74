/*
 * Supplies help file paths and the assembly path, and checks whether a help file exists.
 */
namespace Dranetia.Phoenix.UI.Prime.User
{
    public interface IHelpFilesLocations
    {
        string KeyboardShortcutFilePath { get; }

        string OcHelpFilePath { get; }

        string AssemblyPath { get; }

        bool HelpFileExists(string filePath);
    }
}
