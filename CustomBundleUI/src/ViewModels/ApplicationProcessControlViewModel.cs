using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CustomBundleUI.Core;
using Prism.Commands;
using Prism.Mvvm;

namespace CustomBundleUI.ViewModels
{
    /// <summary>
    /// The running client applications that must close before the packages change: shared by the
    /// pages that decide whether the running-applications page comes next, and shown on it.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ApplicationProcessControlViewModel : BindableBase
    {
        private readonly ApplicationsManager _manager;
        private readonly IUIInteractionService _uiService;

        [ImportingConstructor]
        public ApplicationProcessControlViewModel(ApplicationsManager manager, IUIInteractionService uiService)
        {
            _manager = manager;
            _uiService = uiService;
            RunningApplications = new ObservableCollection<string>(manager.RunningApplications);
            _manager.OpsCenterExitedEvent += (s, e) => OnApplicationExited();
            _manager.ToolboxExitedEvent += (s, e) => OnApplicationExited();
            _manager.ExportPlayerExitedEvent += (s, e) => OnApplicationExited();
            ExitApplicationsCommand = new DelegateCommand(_manager.ShutdownAllApplications);
        }

        public bool AreAnyApplicationsRunning { get { return _manager.AreAnyApplicationsRunning; } }

        public ObservableCollection<string> RunningApplications { get; private set; }

        public ICommand ExitApplicationsCommand { get; private set; }

        /// <summary>
        /// Looks again for applications started since the last look.
        /// </summary>
        public void Refresh()
        {
            _manager.ReInit();
            UpdateList();
        }

        private void OnApplicationExited()
        {
            _uiService.RunOnUIThreadAsync(UpdateList);
        }

        private void UpdateList()
        {
            RunningApplications.Clear();
            foreach (var app in _manager.RunningApplications)
            {
                RunningApplications.Add(app);
            }
            OnPropertyChanged(nameof(AreAnyApplicationsRunning));
        }
    }
}
