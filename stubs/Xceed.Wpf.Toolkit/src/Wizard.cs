// Stand-in for the Xceed toolkit's Wizard and WizardPage: pages shown one at a time with Back and Next buttons;
// Next and Previous are raised first and a handler may cancel the move.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Core;

namespace Xceed.Wpf.Toolkit
{
    public class WizardPage : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(WizardPage));

        public static readonly DependencyProperty NextPageProperty =
            DependencyProperty.Register(nameof(NextPage), typeof(WizardPage), typeof(WizardPage));

        public static readonly DependencyProperty CanSelectNextPageProperty =
            DependencyProperty.Register(nameof(CanSelectNextPage), typeof(bool), typeof(WizardPage), new PropertyMetadata(true));

        public static readonly DependencyProperty CanSelectPreviousPageProperty =
            DependencyProperty.Register(nameof(CanSelectPreviousPage), typeof(bool), typeof(WizardPage), new PropertyMetadata(true));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>The page that Next goes to; when unset, the page after this one.</summary>
        public WizardPage NextPage
        {
            get => (WizardPage)GetValue(NextPageProperty);
            set => SetValue(NextPageProperty, value);
        }

        public bool CanSelectNextPage
        {
            get => (bool)GetValue(CanSelectNextPageProperty);
            set => SetValue(CanSelectNextPageProperty, value);
        }

        public bool CanSelectPreviousPage
        {
            get => (bool)GetValue(CanSelectPreviousPageProperty);
            set => SetValue(CanSelectPreviousPageProperty, value);
        }
    }

    public class Wizard : ItemsControl
    {
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register(nameof(CurrentPage),
            typeof(WizardPage), typeof(Wizard), new PropertyMetadata(null, (d, e) => ((Wizard)d).OnCurrentPageChanged()));

        public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent(nameof(Next),
            RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

        public static readonly RoutedEvent PreviousEvent = EventManager.RegisterRoutedEvent(nameof(Previous),
            RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

        public static readonly RoutedEvent PageChangedEvent = EventManager.RegisterRoutedEvent(nameof(PageChanged),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        private readonly List<WizardPage> _visited = new List<WizardPage>();

        public Wizard()
        {
            CommandBindings.Add(new CommandBinding(NavigationCommands.NextPage, (s, e) => GoNext(),
                (s, e) => e.CanExecute = CurrentPage != null && CurrentPage.CanSelectNextPage && PageAfter(CurrentPage) != null));
            CommandBindings.Add(new CommandBinding(NavigationCommands.PreviousPage, (s, e) => GoBack(),
                (s, e) => e.CanExecute = CurrentPage != null && CurrentPage.CanSelectPreviousPage && _visited.Count > 0));
            Template = BuildTemplate();
            Loaded += (s, e) => { if (CurrentPage == null) CurrentPage = Items.Count > 0 ? Items[0] as WizardPage : null; };
        }

        public event CancelRoutedEventHandler Next
        {
            add => AddHandler(NextEvent, value);
            remove => RemoveHandler(NextEvent, value);
        }

        public event CancelRoutedEventHandler Previous
        {
            add => AddHandler(PreviousEvent, value);
            remove => RemoveHandler(PreviousEvent, value);
        }

        public event RoutedEventHandler PageChanged
        {
            add => AddHandler(PageChangedEvent, value);
            remove => RemoveHandler(PageChangedEvent, value);
        }

        public WizardPage CurrentPage
        {
            get => (WizardPage)GetValue(CurrentPageProperty);
            set => SetValue(CurrentPageProperty, value);
        }

        private WizardPage PageAfter(WizardPage page)
        {
            if (page.NextPage != null)
                return page.NextPage;
            var index = Items.IndexOf(page);
            return index >= 0 && index + 1 < Items.Count ? Items[index + 1] as WizardPage : null;
        }

        private void GoNext()
        {
            var args = new CancelRoutedEventArgs(NextEvent, this);
            RaiseEvent(args);
            if (args.Cancel)
                return;
            var next = PageAfter(CurrentPage);
            if (next == null)
                return;
            _visited.Add(CurrentPage);
            SetCurrentValue(CurrentPageProperty, next);
        }

        private void GoBack()
        {
            var args = new CancelRoutedEventArgs(PreviousEvent, this);
            RaiseEvent(args);
            if (args.Cancel || _visited.Count == 0)
                return;
            var previous = _visited[_visited.Count - 1];
            _visited.RemoveAt(_visited.Count - 1);
            SetCurrentValue(CurrentPageProperty, previous);
        }

        private void OnCurrentPageChanged()
        {
            // A page set from outside (e.g. start over) ends the recorded way back beyond it.
            var at = _visited.IndexOf(CurrentPage);
            if (at >= 0)
                _visited.RemoveRange(at, _visited.Count - at);
            RaiseEvent(new RoutedEventArgs(PageChangedEvent, this));
        }

        /// <summary>The current page above a row of Back and Next buttons.</summary>
        private static ControlTemplate BuildTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var buttons = new FrameworkElementFactory(typeof(StackPanel));
            buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
            buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            buttons.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            foreach (var command in new[] { NavigationCommands.PreviousPage, NavigationCommands.NextPage })
            {
                var button = new FrameworkElementFactory(typeof(Button));
                button.SetValue(ContentControl.ContentProperty, command == NavigationCommands.NextPage ? "Next >" : "< Back");
                button.SetValue(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, command);
                button.SetValue(MarginProperty, new Thickness(4));
                button.SetValue(MinWidthProperty, 75.0);
                buttons.AppendChild(button);
            }
            var page = new FrameworkElementFactory(typeof(ContentPresenter));
            page.SetBinding(ContentPresenter.ContentProperty,
                new System.Windows.Data.Binding(nameof(CurrentPage)) { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            panel.AppendChild(buttons);
            panel.AppendChild(page);
            return new ControlTemplate(typeof(Wizard)) { VisualTree = panel };
        }
    }
}
