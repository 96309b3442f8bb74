/*
 * Turns wizard navigation calls into Prism events. Page requests publish the view's type name on
 * RequestWizardPageEvent, while back and error requests use their own events. Whatever handles a
 * page request receives only the class name string.
 */
using System.ComponentModel.Composition;
using CustomBundleUI.Core.Events;
using CustomBundleUI.Views;
using Prism.Events;

namespace CustomBundleUI.Core
{
    /// <summary>
    /// MEF exports one shared instance per container, so all importers publish through the same
    /// aggregator.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ViewNavigator
    {
        [ImportingConstructor]
        public ViewNavigator(EventAggregator eventAgg)
        {
            EventingService = eventAgg;
        }

        private EventAggregator EventingService { get; set; }

        public void ShowHomePage() { RequestToShowPageByName(typeof(HomePageView).Name); }

        public void ShowComponentSelectionPage() { RequestToShowPageByName(typeof(ComponentSelectionPageView).Name); }

        /// <summary>
        /// PortConfigurationPage has no View suffix, so the published name is
        /// "PortConfigurationPage" rather than following the pattern of the other pages.
        /// </summary>
        public void ShowPortConfigurationPage() { RequestToShowPageByName(typeof(PortConfigurationPage).Name); }

        public void ShowComponentUpgradePage() { RequestToShowPageByName(typeof(ComponentUpgradePageView).Name); }

        public void ShowCustomConfigPage() { RequestToShowPageByName(typeof(CustomConfigPageView).Name); }

        public void ShowStorageLocationsPage() {  RequestToShowPageByName(typeof(StorageLocationsPageView).Name); }

        public void ShowProgressPage() { RequestToShowPageByName(typeof(ProgressPageView).Name); }

        public void ShowInstallFinishPage() { RequestToShowPageByName(typeof(InstallFinishPageView).Name); }

        public void ShowUninstallPage() { RequestToShowPageByName(typeof(UninstallPageView).Name); }

        public void ShowUninstallFinishPage() { RequestToShowPageByName(typeof(UninstallFinishPageView).Name); }

        public void ShowMSAWarningPage() { RequestToShowPageByName(typeof(MSAWarningPageView).Name); }

        /// <summary>
        /// Publishes with no payload; choosing the earlier page is left to the subscriber.
        /// </summary>
        public void ShowPreviousPage() { EventingService.GetEvent<RequestPreviousPageEvent>().Publish(); }        

        /// <summary>
        /// Error pages carry an ErrorInfo with a header and message instead of a page name.
        /// </summary>
        public void ShowErrorPage(string header, string message)
        {
            EventingService.GetEvent<RequestErrorPageEvent>().Publish(new ErrorInfo() { Header = header, Message = message });
        }

        public void ShowRestartRequiredPage() { RequestToShowPageByName(typeof(RestartRequiredPageView).Name); }

        private void RequestToShowPageByName(string name)
        {
            EventingService.GetEvent<RequestWizardPageEvent>().Publish(name);
        }

    }
}
