using CustomBundleUI.Core;
using Prism.Mvvm;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// Base of every page's view model: the services a page uses, and the hook the main window
    /// calls each time it shows the page.
    /// </summary>
    public abstract class WizardPageViewModel : BindableBase
    {
        protected WizardPageViewModel(IUIInteractionService uiService, ViewNavigator nav, BundleModel model)
        {
            UIService = uiService;
            ViewNavigator = nav;
            Model = model;
        }

        public BundleModel Model { get; private set; }

        public IUIInteractionService UIService { get; private set; }

        public ViewNavigator ViewNavigator { get; private set; }

        public virtual void OnNavigateTo() { }
    }
}
