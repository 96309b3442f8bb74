using System.Windows.Input;
using Common.ViewModel;
using Dranetia.Phoenix.Common;
using Prism.Commands;
using VxMap.VxAPI.Models;
using VxMap.UI.Services;

namespace VxMap.UI.ViewModels
{
    /// <summary>
    /// This is the base view model for the View that displays all the information when you click on a Data Source marker on the Map.
    /// </summary>
    public abstract class DetailsViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Concrete details views share only the close behaviour, which goes through the navigation
        /// service.
        /// </summary>
        private readonly INavigationService _navigationService;

        protected DetailsViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            CloseCommand = new DelegateCommand(Close);
        }

        /// <summary>
        /// Command that gets executed when the View asks to close itself.
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Closing is delegated so the service owns which details view is open.
        /// </summary>
        private void Close()
        {
            _navigationService.CloseDetailsView();
        }
    }
}
