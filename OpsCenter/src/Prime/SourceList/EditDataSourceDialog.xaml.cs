/*
 * Code-behind for the edit dialog: when its DataSource dependency property changes, the new value
 * is handed to the EditDataSourceDialogViewModel found in DataContext, which then resets its saved
 * and edited copies. Loading the window puts keyboard focus in the name box.
 */
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public partial class EditDataSourceDialog : HighVisibilityDialog
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(DataSourceModel), typeof(EditDataSourceDialog), new FrameworkPropertyMetadata(DataSourcePropertyChanged));

        public EditDataSourceDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards only when DataContext is already the dialog view model; otherwise the change is
        /// ignored here.
        /// </summary>
        private void DataSourcePropertyChanged()
        {
            var dialogViewModel = DataContext as EditDataSourceDialogViewModel;
            if (dialogViewModel != null)
            {
                dialogViewModel.SourceDataSource = DataSource;
            }
        }

        /// <summary>
        /// Static callback required by the property metadata, which routes the change to the
        /// instance method.
        /// </summary>
        private static void DataSourcePropertyChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var view = d as EditDataSourceDialog;
            if (view != null)
            {
                view.DataSourcePropertyChanged();
            }
        }

        public OccDataSourceModel DataSource
        {
            get { return (OccDataSourceModel)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            nameTextBox.Focus();
        }
    }
}
