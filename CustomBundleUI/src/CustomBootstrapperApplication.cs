using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Windows.Threading;
using CustomBundleUI.Core;
using CustomBundleUI.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Prism.Events;

[assembly: BootstrapperApplication(typeof(CustomBundleUI.CustomBootstrapperApplication))]

namespace CustomBundleUI
{
    /// <summary>
    /// The class the Burn engine creates and runs. It composes the wizard's parts, shows the main
    /// window (none in a silent run), detects what is installed to choose the installation mode,
    /// applies the plan the progress page asks for and shows the page that follows.
    /// </summary>
    public class CustomBootstrapperApplication : BootstrapperApplication
    {
        private BundleModel _model;
        private ViewNavigator _navigator;
        private IUIInteractionService _ui;
        private Dispatcher _dispatcher;
        private InstallationMode? _detectedMode;
        private readonly ManualResetEvent _uiClosed = new ManualResetEvent(false);

        protected override void Run()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            _model = new BundleModel(new Bundle(), this);

            using (var container = new CompositionContainer(new AssemblyCatalog(GetType().Assembly)))
            {
                container.ComposeExportedValue(_model);
                container.ComposeExportedValue<ILogger>(_model);
                container.ComposeExportedValue(new EventAggregator());
                _navigator = container.GetExportedValue<ViewNavigator>();
                _ui = container.GetExportedValue<IUIInteractionService>();

                DetectBegin += (s, e) => { if (e.Installed) _detectedMode = InstallationMode.Modify; };
                DetectRelatedBundle += OnDetectRelatedBundle;
                DetectComplete += OnDetectComplete;
                PlanComplete += OnPlanComplete;
                ApplyComplete += OnApplyComplete;

                if (!_model.SilentInstallRequested)
                {
                    var window = container.GetExportedValue<MainWindow>();
                    window.Closed += (s, e) => { _uiClosed.Set(); _dispatcher.InvokeShutdown(); };
                    window.Show();
                }

                Engine.Detect();
                Dispatcher.Run();
            }

            Engine.Quit(_model.InstallerExitCode);
        }

        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            _model.BundleInfo.RelatedBundles.Add(new RelatedBundle { ProductCode = e.ProductCode });
            if (e.Operation == RelatedOperation.MajorUpgrade)
            {
                _detectedMode = InstallationMode.Upgrade;
            }
            else if (e.Operation == RelatedOperation.Downgrade)
            {
                _detectedMode = InstallationMode.Downgrade;
            }
        }

        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            _model.InstallMode = Command.Action == LaunchAction.Uninstall ? InstallationMode.Uninstall
                : Command.Action == LaunchAction.Repair ? InstallationMode.Repair
                : _detectedMode ?? InstallationMode.NewInstall;
            _model.LogStandard($"Installation mode: {_model.InstallMode}");
            _model.GetFileVersions();

            if (_model.SilentInstallRequested)
            {
                if (_model.InstallMode == InstallationMode.Downgrade)
                {
                    _model.LogError(Resources.strDowgradeErrorMessage);
                    _dispatcher.InvokeShutdown();
                    return;
                }
                _model.PlanInstallAction();
                return;
            }

            switch (_model.InstallMode)
            {
                case InstallationMode.Downgrade:
                    _navigator.ShowErrorPage(Resources.srcErrorText, Resources.strDowgradeErrorMessage);
                    break;
                case InstallationMode.Uninstall:
                    _navigator.ShowUninstallPage();
                    break;
                case InstallationMode.Repair:
                    _navigator.ShowProgressPage();
                    break;
                default:
                    _navigator.ShowHomePage();
                    break;
            }
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (e.Status >= 0)
            {
                Engine.Apply(_model.SilentInstallRequested ? IntPtr.Zero : _ui.GetMainWindowHandle());
                return;
            }

            _model.InstallerExitCode = e.Status;
            Finish(e.Status);
        }

        /// <summary>
        /// A restart the packages ask for is the user's choice on the restart page; the engine
        /// thread waits for the wizard to close, then restarts only if Restart was chosen.
        /// </summary>
        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            _model.InstallerExitCode = e.Status;
            if (!_model.SilentInstallRequested && e.Status >= 0 && e.Restart != ApplyRestart.None)
            {
                _navigator.ShowRestartRequiredPage();
                _uiClosed.WaitOne();
                e.Result = _model.RestartState == ApplyRestart.RestartRequired ? Result.Restart : Result.Ok;
                return;
            }

            Finish(e.Status);
        }

        private void Finish(int status)
        {
            if (_model.SilentInstallRequested)
            {
                _dispatcher.InvokeShutdown();
            }
            else if (status < 0)
            {
                _navigator.ShowErrorPage(Resources.strInstallationFailedTitle, Resources.strInstallationFailedText);
            }
            else if (_model.InstallMode == InstallationMode.Uninstall)
            {
                _navigator.ShowUninstallFinishPage();
            }
            else
            {
                _navigator.ShowInstallFinishPage();
            }
        }
    }
}
