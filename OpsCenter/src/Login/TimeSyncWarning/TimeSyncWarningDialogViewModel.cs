/*
 * Backs a time sync warning dialog that works in one of two modes. The list constructor sorts the
 * systems by name and shows them with one message. The TimeSpan constructor hides the list and
 * puts the difference, in seconds, into another message. Both constructors chain to the private
 * one, which creates the OK command that only closes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Login.TimeSyncWarning
{
    public class TimeSyncWarningDialogViewModel : SeViewModelBase
    {
        // ReSharper disable NotNullMemberIsNotInitialized
        public TimeSyncWarningDialogViewModel(IList<TimeSyncWarningModel> systemModels)
            : this()
        {
            if (systemModels != null && systemModels.Any())
            {
                // A null or empty list leaves _systems null, yet ShowSystems is still set to true.
                this._systems = systemModels.OrderBy(s => s.Name).ToList();
            }
            this._showSystems = true;
            this._message = PhoenixStrings.TimeSyncErrorMSAText;
        }

        public TimeSyncWarningDialogViewModel(TimeSpan timeDifference) : 
            this()
        {
            this._showSystems = false;
            // A difference of 1.5 seconds is inserted as "1.50", using the current culture's
            // decimal separator.
            this._message = string.Format(PhoenixStrings.TimeSyncErrorSSAText, timeDifference.TotalSeconds.ToString("0.00"));  
        }

        private TimeSyncWarningDialogViewModel()
        {
            this.OkayButtonCommand = new RelayCommand<ICloseable>(this.ExecuteOkayButtonCommand);
        }

        private IList<TimeSyncWarningModel> _systems;
        private bool _showSystems;
        private string _message;
 
        public IList<TimeSyncWarningModel> Systems
        {
            get
            {
                return this._systems;
            }

            private set
            {
                this.Set(ref this._systems, value);
            }
        }

        public bool ShowSystems
        {
            get
            {
                return _showSystems;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }

        public RelayCommand<ICloseable> OkayButtonCommand { get; }

        private void ExecuteOkayButtonCommand(ICloseable closable)
        {
            // A null closeable is ignored rather than throwing.
            closable?.Close();
        }
    }
}
