using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    /// <summary>
    /// View model for the Twilio information Window.
    /// </summary>
    public class SMSTwilioInfoWindowViewModel : CommonViewModelBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="SMSTwilioInfoWindowViewModel"/> class.
        /// </summary>
        public SMSTwilioInfoWindowViewModel()
        { 
            this.CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
            this.OpenTwilioSupport = new RelayCommand(ExecuteOpenTwilioSupportCommand);
        }

        /// <summary>
        /// Gets the exit dialog command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the Open Twilio url
        /// </summary>
        public ICommand OpenTwilioSupport { get; private set; }

        /// <summary>
        /// Handle the exit of the sms info dialog.
        /// </summary>
        /// <param name="window">this window</param>
        private void ExecuteCancelCommand(ICloseable window)
        {
            window?.Close();
        }

        /// <summary>
        /// Open Twilio url.
        /// </summary>
        private void ExecuteOpenTwilioSupportCommand()
        { 
            // Opens the address with the shell's default handler, normally the browser.
            System.Diagnostics.Process.Start("https://www.twilio.com");
        }
    }
}
