using System.Collections.Generic;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.Common.Dialogs.ExpirationWarning
{
    /// <summary>
    /// View model of the <see cref="ExpirationWarningDialog"/>: the warning, what expiry implies, and the licences.
    /// With <see cref="AllowDisabling"/> the dismissible licences can be ticked off; with <see cref="AllowSnoozing"/>
    /// the user can put the warning off (<see cref="IsSnoozed"/>).
    /// </summary>
    public class ExpirationWarningDialogViewModel : DialogViewModelBase
    {
        private bool _isSnoozed;

        public ExpirationWarningDialogViewModel(string message, string implicationsMessage, IList<LicenseExpirationModel> licenseExpirations,
            bool showSystemNames, bool allowDisabling, bool allowSnoozing = false)
        {
            DialogTitle = message;
            DialogText = implicationsMessage;
            LicenseExpirations = licenseExpirations ?? new List<LicenseExpirationModel>();
            ShowSystemNames = showSystemNames;
            AllowDisabling = allowDisabling;
            AllowSnoozing = allowSnoozing;
            DialogStatus = DialogStatus.Warning;
            DialogWidth = 550;
            CloseCommand = new RelayCommand<ICloseable>(window => window?.Close());
            SnoozeCommand = new RelayCommand<ICloseable>(window =>
            {
                IsSnoozed = true;
                window?.Close();
            }, window => AllowSnoozing);
        }

        public IList<LicenseExpirationModel> LicenseExpirations { get; }

        public bool ShowSystemNames { get; }

        public bool AllowDisabling { get; }

        public bool AllowSnoozing { get; }

        public bool IsSnoozed
        {
            get { return _isSnoozed; }
            private set { Set(ref _isSnoozed, value); }
        }

        public RelayCommand<ICloseable> CloseCommand { get; }

        public RelayCommand<ICloseable> SnoozeCommand { get; }
    }
}
