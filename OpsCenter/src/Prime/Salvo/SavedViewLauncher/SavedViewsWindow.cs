using System.Windows;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher
{
    /// <summary>
    /// The window that lists the saved views; its view model is the SavedViewsWindowViewModel that the
    /// view model module registers.
    /// </summary>
    public partial class SavedViewsWindow : Window
    {
        public SavedViewsWindow()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
