/*
 * Backs a dialog where the user types a numeric identifier to center the map on a matching
 * feature. Two static validation rules on Text, registered once for the type, flag blank and
 * non-numeric input through the errors-changed base. The center command parses Text, asks the
 * boxed map controller to center, and then resets the dialog. A FeatureNotFoundException instead
 * raises the warning flag and leaves the dialog open. Dismiss clears visibility, text and the
 * warning together.
 */
using System;
using System.Threading.Tasks;

using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using Common.Container;
using Common.ViewModel;
using Dranetia.Phoenix.Common.ViewModel;
using Common.Validation;

using VxMap.UI.Resources;
using VxMap.Business.Models;

using Interfaces;

using DataTypes.Exceptions;

namespace VxMap.UI.ViewModels
{
    public class CallUpDialogViewModel : NotifyErrorsChangedBase<CallUpDialogViewModel>
    {
        private readonly IBoxFor<MapModel> _mapModelBox;
        private readonly IBoxFor<IMapController> _mapControllerBox;
        private string _text;
        private bool _isVisible;
        private bool _showWarnText;

        /// <summary>
        /// Runs once per type, so both rules apply to every instance. Both rules key on Text, so
        /// "abc" fails only the numeric rule while a whitespace-only entry fails both, since
        /// int.TryParse rejects whitespace.
        /// </summary>
        static CallUpDialogViewModel()
        {
            Rules.Add(new DelegateRule<CallUpDialogViewModel>(nameof(Text), 
                Strings.CallUpDialogEmptyTextError, 
                vm => !string.IsNullOrWhiteSpace(vm.Text)));

            Rules.Add(new DelegateRule<CallUpDialogViewModel>(nameof(Text),
                Strings.CallUpDialogNonNumericError,
                vm => int.TryParse(vm.Text, out int _)));
        }

        /// <summary>
        /// Both boxes are required, but the items inside them may still be null; they are read only
        /// when a command runs.
        /// </summary>
        internal CallUpDialogViewModel(IBoxFor<MapModel> mapModelBox, IBoxFor<IMapController> mapControllerBox)
        {
            if (mapModelBox == null)
            {
                throw new ArgumentNullException(nameof(mapModelBox));
            }

            if (mapControllerBox == null)
            {
                throw new ArgumentNullException(nameof(mapControllerBox));
            }

            _mapModelBox = mapModelBox;
            _mapControllerBox = mapControllerBox;

            DismissCallupCommand = new SimpleCommand(ExecuteDismissCallupCommand);
            CenterOnFeatureCommand = new AsyncDelegateCommand(ExecuteCenterOnFeatureCommand);
        }

        public String Text
        {
            get => _text;
            set => Set(ref _text, value);
        }

        public Boolean IsVisible
        {
            get => _isVisible;
            set => Set(ref _isVisible, value);
        }

        public Boolean ShowWarnText
        {
            get => _showWarnText;
            set => Set(ref _showWarnText, value);
        }

        public SimpleCommand DismissCallupCommand { get; }
        public AsyncDelegateCommand CenterOnFeatureCommand { get; }

        /// <summary>
        /// Only makes the dialog visible; a second call while it is already shown does nothing.
        /// </summary>
        public void ShowCallupDialog(String text)
        {
            if (IsVisible)
            {
                return;
            }

            IsVisible = true;
        }

        private void ExecuteDismissCallupCommand()
        {
            IsVisible = false;
            Text = String.Empty;
            ShowWarnText = false;
        }

        /// <summary>
        /// Does nothing for blank or non-numeric text, matching the validation rules. Dismissal
        /// runs only after centering completes without an exception, so a missing feature keeps the
        /// typed text for correction. Other exceptions propagate to the command.
        /// </summary>
        private async Task ExecuteCenterOnFeatureCommand()
        {
            if (!String.IsNullOrWhiteSpace(Text)
                 && Int32.TryParse(Text, out Int32 callupId))
            {
                try
                {
                    await CenterOnFeature(callupId);
                    ExecuteDismissCallupCommand();
                }
                catch(FeatureNotFoundException)
                {
                    ShowWarnText = true;
                }

            }
        }

        private Task CenterOnFeature(Int32 args)
        {
            // With no controller in the box, a completed task is returned, so the caller then
            // dismisses the dialog just as it does after a successful centering.
            return _mapControllerBox.Item?.CenterOnFeature(args) ?? Task.CompletedTask;
        }
    }
}
