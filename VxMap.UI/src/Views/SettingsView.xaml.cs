namespace VxMap.UI.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : DetailsView
    {
        /// <summary>
        /// Holds only the XAML setup; it inherits DetailsView navigation.
        /// </summary>
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
