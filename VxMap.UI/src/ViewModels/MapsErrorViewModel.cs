/*
 * Holds the text for the no-maps error view, falling back to a resource string when the given
 * message is null, empty or whitespace.
 */
using VxMap.UI.Resources;

namespace VxMap.UI.ViewModels
{
    public class MapsErrorViewModel
    {
        public MapsErrorViewModel(string errorMessage = "")
        {
            ErrorMessage = string.IsNullOrWhiteSpace(errorMessage) ? Strings.NoMapsErrorMessage : errorMessage;
        }

        public string ErrorMessage { get; }
    }
}
