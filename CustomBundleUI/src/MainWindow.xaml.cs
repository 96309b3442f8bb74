using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using CustomBundleUI.Controls;
using CustomBundleUI.Core;
using CustomBundleUI.Core.Events;
using CustomBundleUI.ViewModels;
using Prism.Events;

namespace CustomBundleUI
{
    /// <summary>
    /// The wizard's shell: shows the page that the ViewNavigator's events name, keeps the pages
    /// shown before for Back, and shows an error in place of the pages.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MainWindow : Window
    {
        private readonly Dictionary<string, IWizardPage> _pages;
        private readonly Stack<IWizardPage> _history = new Stack<IWizardPage>();
        private readonly BundleModel _model;
        private IWizardPage _current;

        [ImportingConstructor]
        public MainWindow([ImportMany] IEnumerable<IWizardPage> pages, EventAggregator events, BundleModel model)
        {
            InitializeComponent();
            _model = model;
            _pages = pages.ToDictionary(p => p.PageName);
            events.GetEvent<RequestWizardPageEvent>().Subscribe(name => Dispatcher.Invoke(() => ShowPage(name)));
            events.GetEvent<RequestPreviousPageEvent>().Subscribe(() => Dispatcher.Invoke(ShowPreviousPage));
            events.GetEvent<RequestErrorPageEvent>().Subscribe(info => Dispatcher.Invoke(() => ShowError(info)));
        }

        private void ShowPage(string name)
        {
            IWizardPage page;
            if (!_pages.TryGetValue(name, out page))
            {
                _model.LogError($"No wizard page named {name}");
                return;
            }

            if (_current != null)
            {
                _history.Push(_current);
            }
            Display(page);
        }

        private void ShowPreviousPage()
        {
            if (_history.Count > 0)
            {
                Display(_history.Pop());
            }
        }

        private void Display(IWizardPage page)
        {
            _model.LogStandard($"Showing page {page.PageName}");
            Title = _model.InstallMode == InstallationMode.Uninstall ? Properties.Resources.strUninstallWindowTitle
                : _model.InstallMode == InstallationMode.Upgrade ? Properties.Resources.strUpgradeWindowTitle
                : Properties.Resources.strInstallationWindowTitle;
            _current = page;
            ErrorPanel.Visibility = Visibility.Collapsed;
            PageHost.Content = page;
            ((page as FrameworkElement)?.DataContext as WizardPageViewModel)?.OnNavigateTo();
        }

        private void ShowError(ErrorInfo info)
        {
            _model.LogError($"{info.Header}: {info.Message}");
            ErrorHeader.Text = info.Header;
            ErrorMessage.Text = info.Message;
            PageHost.Content = null;
            ErrorPanel.Visibility = Visibility.Visible;
        }

        private void ErrorCloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
