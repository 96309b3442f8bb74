/*
 * Dialog that lists the clips from the ExportViewModel set as its DataContext, showing a spinner
 * while they load after the window opens; OK closes it with a true DialogResult.
 */
namespace Dranetia.Phoenix.UI.Exports
{
	using System.Windows;

	/// <summary>
	/// Interaction logic for ClipSelectionWindow.xaml
	/// </summary>
	public partial class ClipSelectionWindow
	{
		public ClipSelectionWindow()
		{
			InitializeComponent();
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
		{
			LoadClips();
		}

		private async void LoadClips()
		{
			this.spinner.Visibility = Visibility.Visible;

			listView.ItemsSource = await ViewModel.GetClips();

			spinner.Visibility = Visibility.Hidden;
		}

		public ExportViewModel ViewModel
		{
			get { return DataContext as ExportViewModel; }
		}
	}
}
