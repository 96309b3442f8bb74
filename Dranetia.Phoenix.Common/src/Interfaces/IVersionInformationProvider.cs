namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>The version of the running program, as it is shown and as it is reported to the server.</summary>
    public interface IVersionInformationProvider
    {
        string GetFormattedVersionForDisplay();

        string GetFormattedVersionForSerenity();
    }
}
