/*
 * Holds a discovery summary model for binding and an OK command that closes the window given as
 * its parameter. Replacing the summary raises a change notification through Set.
 */
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    using Common.Interfaces;
    using Common.Model;
    using Common.ViewModel;
    using GalaSoft.MvvmLight.Command;

    public class DiscoverSummaryWindowViewModel : CommonViewModelBase
    {
        private DiscoverSummaryModel _discoverSummaryModel;

        public DiscoverSummaryWindowViewModel(DiscoverSummaryModel discoverySummaryModel)
        {
            this.DiscoverSummaryDetails = discoverySummaryModel;
            this.OkCommand = new RelayCommand<ICloseable>(this.ExecuteOkCommand);
        }

        public RelayCommand<ICloseable> OkCommand { get; private set; }

        public DiscoverSummaryModel DiscoverSummaryDetails
        {
            get
            {
                return this._discoverSummaryModel;
            }

            set
            {
                this.Set(ref this._discoverSummaryModel, value);
            }
        }

        private void ExecuteOkCommand(ICloseable window)
        {
             // The parameter must not be null, since Close is called on it without a check.
             window.Close();
        }
    }
}
