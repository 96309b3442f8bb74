namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Where the program's help documents are.</summary>
    public interface IHelpFileLocations
    {
        string HelpPath { get; }

        string DeviceShortcutHelpPath { get; }
    }
}
