/*
 * Specialises the shared change-password view model. It keeps the scheduler factory, window
 * manager and confirmation timeout from construction, hides the base success label, and closes its
 * window directly.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces; 
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Serenity.Interfaces; 
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{  
    public class DrareDorChangePasswordWindowViewModel : ChangePasswordWindowViewModel
    {
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IGlobalWindowManager _windowManager;
        /// <summary>
        /// Milliseconds an auto-dismissing confirmation stays open; the constructor defaults it to
        /// 3000.
        /// </summary>
        private readonly int _autoConfirmationCloseMS;

        public DrareDorChangePasswordWindowViewModel(ISchedulerFactory schedulerFactory, ISerError error,
            string userName, string systemName, IGlobalWindowManager windowManager, int autoConfirmationCloseMS = 3000,
            bool sendExpiredPasswordChangedMessage = true) : base(schedulerFactory, error, userName, systemName, sendExpiredPasswordChangedMessage)
        {
            _schedulerFactory = schedulerFactory;
            _windowManager = windowManager;
            _autoConfirmationCloseMS = autoConfirmationCloseMS;
        }
        
        /// <summary>
        /// Returning false keeps the base view model's inline success text hidden.
        /// </summary>
        public override bool ShowSuccessMessageLabel => false;

        protected override void CloseWindow(ICloseable window)
        {
            // Closes the given window without any further handling; a null window is ignored.
            window?.Close();
        }

        private async Task InvokeChangePassword(IHaveMaskedText newPasswordBox, IHaveMaskedText currentPasswordBox)
        {
            bool isChanged = false;

            try
            {
                await base.InvokeChangePassword();
                isChanged = true;
            }
            catch (Exception exception)
            {
                HandleCatch(exception, newPasswordBox, currentPasswordBox);
            }
            finally
            {
                _windowManager.HideProcessWindow();

                if (isChanged)
                {
                    _windowManager.ShowAutoDismissConfirmationDialog(new AutoDismissConfirmationViewModel(
                        Common.Resources.PhoenixStrings.PasswordChangeSuccessfullTitle, null,
                        TimeSpan.FromMilliseconds(_autoConfirmationCloseMS), _schedulerFactory)
                    { 
                        DialogStatus = DialogStatus.OkButton
                    });
                }
            }
        } 
    }
}  
