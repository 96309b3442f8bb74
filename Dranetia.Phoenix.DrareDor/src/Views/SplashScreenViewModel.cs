/*
 * Holds the two fixed texts for the splash screen: a processing status taken from the resource
 * strings, and a version line made of the version label, a space and the formatted product
 * version.
 */
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Views
{
    public class SplashScreenViewModel : CommonViewModelBase
    {
        public SplashScreenViewModel(IVersionInformationProvider versionInformationProvider)
        {
            Status = PhoenixStrings.LoginProcessingDialogTitle;
            Version = PhoenixStrings.AboutWindowVersionLabel + " " + versionInformationProvider.GetFormattedVersionForDisplay();
        }

        public string Status { get; }
        public string Version { get; }
    }
}
