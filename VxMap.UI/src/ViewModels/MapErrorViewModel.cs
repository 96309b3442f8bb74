/*
 * Holds the visibility flag of the map error overlay, which CloseErrorDialog hides by setting
 * IsVisible to false.
 */
using Common.Command;
using Dranetia.Phoenix.Common.Commands;

namespace VxMap.UI.ViewModels
{
    public class MapErrorViewModel : BaseViewModel
    {
        private bool _isVisible;

        public MapErrorViewModel()
        {
            CloseErrorDialog = new SimpleCommand(ExecuteCloseErrorDialog);
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                Set(ref _isVisible, value);
            }
        }

        public SimpleCommand CloseErrorDialog { get; }

        /// <summary>
        /// Showing the overlay again is done by code that sets IsVisible to true.
        /// </summary>
        private void ExecuteCloseErrorDialog()
        {
            IsVisible = false;
        }
    }
}
