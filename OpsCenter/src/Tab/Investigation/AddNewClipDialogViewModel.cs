/*
 * Holds the header and description text for the add-new-clip dialog and closes it on command. The
 * close command closes the Window passed as its parameter directly; with no window it sets
 * CloseRequested instead, which a view bound to this property, such as AddNewClipDialog, can react
 * to by closing itself.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using System.Windows;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    public class AddNewClipDialogViewModel : SeViewModelBase
    {
        IGlobalWindowManager _globalWindowManager;
        private bool _closeRequested;
        private string _description;
        private string _header;

        public AddNewClipDialogViewModel(IGlobalWindowManager globalWindowManager, string header, string description)
        {
            _globalWindowManager = globalWindowManager;
            Header = header;
            Description = description;
            CloseDialogCommand = new RelayCommand<Window>(ExecuteCloseDialogCommand);
        }
        public RelayCommand<Window> CloseDialogCommand { get; private set; }

        public bool CloseRequested
        {
            get { return _closeRequested; }
            // MvvmLight's Set raises PropertyChanged only when the value actually differs, so
            // setting true twice notifies once.
            set { Set(ref _closeRequested, value); }
        }

        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value); }
        }

        public string Header
        {
            get { return _header; }
            set { Set(ref _header, value); }
        }

        private void ExecuteCloseDialogCommand(Window window)
        {
            Log.Debug($"{window?.Title}");
            if (window != null)
            {
                window.Close();
                return;
            }

            // Fallback when no window is passed; nothing in this class sets it back to false.
            this.CloseRequested = true;
        }
    }
}
