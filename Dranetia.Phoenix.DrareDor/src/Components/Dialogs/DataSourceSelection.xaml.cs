/*
 * Code-behind for a WPF user control whose only logic is the constructor, which builds the control
 * from its XAML markup; any other behaviour has to come from that markup or from whatever is bound
 * to it.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for DataSourceSelection.xaml
    /// </summary>
    public partial class DataSourceSelection : UserControl
    {
        /// <inheritdoc />
        public DataSourceSelection()
        {
            // Loads the compiled XAML and creates the element tree, so any element named in the
            // markup stays null until this call finishes.
            InitializeComponent();
        }
    }
}
