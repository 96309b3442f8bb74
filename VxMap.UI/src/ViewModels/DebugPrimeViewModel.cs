/*
 * Diagnostic view model that appends each event from the repository's event stream to a text log
 * on the dispatcher. It also sends a typed camera identifier to the application model for
 * centering. Subscription starts from the constructor as a background task, so events arrive only
 * after that task completes.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;

namespace VxMap.UI.ViewModels
{
    public class DebugPrimeViewModel : BaseViewModel
    {
        private readonly VxRepository _repository;
        private IObservable<EventInfo> _eventObservable;
        private string _eventText;
        private string _inputText = string.Empty;

        public ICommand CenterOnCameraCommand { get; }

        public string InputText
        {
            get { return _inputText; }
            set { Set(ref _inputText, value); }
        }

        public DebugPrimeViewModel(VxRepository repo)
        {
            _repository = repo;
            CenterOnCameraCommand = new SimpleCommand(ExecuteCenterOnCameraCommand);
            // Started without awaiting, so construction does not wait for the subscription call.
            SubscribeToEvents().RunAsync();
        }

        private async Task SubscribeToEvents()
        {
            _eventObservable = await _repository.EventManager.SubscribeToEvents();
            // Callbacks are marshalled to the dispatcher, so changes to EventText happen on the UI
            // thread.
            _eventObservable.ObserveOnDispatcher().Subscribe(EventReceived);
        }

        private void EventReceived(EventInfo eventInfo)
        {
            // Each event is separated from the previous one by a blank line; the first event also
            // gets the leading newlines.
            EventText += Environment.NewLine + Environment.NewLine;
            EventText += eventInfo.ToString();
        }

        private void ExecuteCenterOnCameraCommand()
        {
            if (!string.IsNullOrWhiteSpace(InputText))
            {
                AppModel.CenterMapOnCamera(InputText);
                InputText = string.Empty;
            }
            else
            {
                // Blank input is replaced by a marker string and no request is sent.
                InputText = "Wrong";
            }
        }

        public string EventText
        {
            get { return _eventText; }
            set { Set(ref _eventText, value); }
        }
    }
}
