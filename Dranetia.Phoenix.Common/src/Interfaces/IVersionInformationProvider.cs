namespace Dranetia.Phoenix.Common.Interfaces
{
    /// <summary>
    /// The application's version, as shown to the user and as registered with the server.
    /// </summary>
    public interface IVersionInformationProvider
    {
        string GetFormattedVersionForDisplay();

        string GetFormattedVersionForSerenity();
    }
}
