using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// A confirmation that closes itself, without a result, when it has been shown for the given time and no button
    /// was pressed. Without buttons it gets a default "OK".
    /// </summary>
    public class AutoDismissConfirmationViewModel : ConfirmationDialogViewModel
    {
        private readonly TimeSpan _dismissAfter;
        private readonly ISchedulerFactory _schedulerFactory;
        private IDisposable _dismissal;

        public AutoDismissConfirmationViewModel(string title, string message, TimeSpan dismissAfter, ISchedulerFactory schedulerFactory,
            params DialogButtonModel[] buttons)
            : base(title, message, buttons)
        {
            _dismissAfter = dismissAfter;
            _schedulerFactory = schedulerFactory;
        }

        public TimeSpan DismissAfter => _dismissAfter;

        /// <summary>
        /// Starts the countdown once the dialog is on screen.
        /// </summary>
        public override void OnContentRendered()
        {
            base.OnContentRendered();
            _dismissal?.Dispose();
            var scheduler = _schedulerFactory?.GetUIScheduler() ?? DispatcherScheduler.Current;
            _dismissal = scheduler.Schedule(_dismissAfter, () =>
            {
                if (DialogResult == null)
                {
                    Window?.Close();
                }
            });
        }

        public override void Cleanup()
        {
            _dismissal?.Dispose();
            _dismissal = null;
            base.Cleanup();
        }
    }
}
