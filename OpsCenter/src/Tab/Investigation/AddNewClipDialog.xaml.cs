/*
 * Closes the dialog from its view model. The CloseRequested dependency property is bound one-way
 * to the DataContext's CloseRequested, and when that value turns true the change callback calls
 * Close on the window.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Dialogs;

namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    public partial class AddNewClipDialog : HighVisibilityDialog
    {
        static TimeSpan AUTODISMISS_CHECK = TimeSpan.FromSeconds(2);
        public static readonly DependencyProperty CloseRequestedProperty =
            DependencyProperty.Register("CloseRequested", typeof(bool), typeof(AddNewClipDialog),
                                        new FrameworkPropertyMetadata(false, CloseRequestedChanged));

        public AddNewClipDialog()
        {
            InitializeComponent();

            // The source is the dialog itself, so the path is read through whatever DataContext it
            // currently has and follows it when the DataContext is replaced.
            Binding myBinding = new Binding("DataContext.CloseRequested") { Source = this, Mode = BindingMode.OneWay };
            SetBinding(CloseRequestedProperty, myBinding);
        }
        public bool CloseRequested
        {
            get { return (bool)this.GetValue(CloseRequestedProperty); }
            set { this.SetValue(CloseRequestedProperty, value); }
        }

        private static void CloseRequestedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AddNewClipDialog notificationWindow = d as AddNewClipDialog;
            // Only a change to true closes the window; a change back to false does nothing.
            if ((notificationWindow != null) && (bool)e.NewValue)
            {
                notificationWindow.Close();
            }
        }
    }
}
