namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Opens the program's help document.</summary>
    public interface IHelpHelper
    {
        void ShowHelp();
    }
}
