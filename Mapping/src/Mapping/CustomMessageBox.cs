using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Mapping
{
    /// <summary>
    /// The plug-in's modal message: a text, one or two buttons, and an optional close after a few seconds.
    /// </summary>
    public class CustomMessageBox : Window
    {
        public enum ButtonClicked
        {
            None,
            Button1,
            Button2
        }

        private const int AutoCloseSeconds = 5;

        public ButtonClicked buttonClicked = ButtonClicked.None;

        public CustomMessageBox(string message, string buttonText, bool autoClose, string title, double width = 480, string button2Text = "")
        {
            Title = title;
            Width = width;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.Manual;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(MakeButton(buttonText, ButtonClicked.Button1));
            if (!string.IsNullOrEmpty(button2Text))
            {
                buttons.Children.Add(MakeButton(button2Text, ButtonClicked.Button2));
            }

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
            panel.Children.Add(buttons);
            Content = panel;

            if (autoClose)
            {
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(AutoCloseSeconds) };
                timer.Tick += (s, e) => { timer.Stop(); Close(); };
                Loaded += (s, e) => timer.Start();
            }
        }

        private Button MakeButton(string text, ButtonClicked which)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(6, 0, 0, 0) };
            button.Click += (s, e) => { buttonClicked = which; Close(); };
            return button;
        }
    }
}
