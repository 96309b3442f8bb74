/*
 * Code-behind for the systems list: once loaded it starts the view model's system loading, and
 * each checkbox click asks the view model to toggle the connection of the system bound to that
 * checkbox. It also exposes an IsExpanded dependency property defaulting to false.
 */
#region using

using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.UI.View;
using System.Windows;
using System.Windows.Controls;
using Unity;

#endregion

namespace Dranetia.Phoenix.UI.Prime.Systems
{
    public partial class SystemsListView : SeViewBase
    {
        public SystemsListView()
        {
            InitializeComponent();
            Loaded += SystemsListView_Loaded;
        }

        private void SystemsListView_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = ViewModel;
            // Without a SystemsListViewModel as DataContext nothing loads; Loaded fires again if
            // the view re-enters the visual tree, which reloads.
            if (vm == null)
                return;

            vm.LoadSystemsAsync().RunAsync();
        }

        /// <summary>
        /// Read on each use, so it tracks DataContext changes and is null for any other type.
        /// </summary>
        public SystemsListViewModel ViewModel => DataContext as SystemsListViewModel;

        public bool IsExpanded
        {
            get { return (bool) GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof (bool), typeof (SystemsListView), new FrameworkPropertyMetadata(false) {});

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var cb = e.Source as CheckBox;
            var viewModel = ViewModel;
            if (viewModel == null)
                return;

            // A three-state checkbox in its indeterminate state sends null, and a DataContext that
            // is not a SystemModel sends a null system.
            viewModel.ToggleSystemConnectionAsync(cb.DataContext as SystemModel, cb.IsChecked).RunAsync();
        }
    }
}
