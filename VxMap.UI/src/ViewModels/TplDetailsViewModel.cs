/*
 * Details view model for TPL features that holds a ready-made UI element for display and gives the
 * navigation service to its base class.
 */
using System.Windows;
using VxMap.UI.Services;

namespace VxMap.UI.ViewModels
{
    public class TplDetailsViewModel : DetailsViewModel
    {
        public TplDetailsViewModel(UIElement ui, INavigationService navigationService) : base(navigationService)
        {
            this.UI = ui;
        }

        public UIElement UI { get; }
    }
}
