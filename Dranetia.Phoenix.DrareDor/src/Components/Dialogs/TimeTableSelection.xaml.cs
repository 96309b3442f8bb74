/*
 * Code-behind for the timetable selection user control; its constructor only calls
 * InitializeComponent to build the XAML element tree, so the class holds no state, handlers or
 * logic of its own.
 */
using System.Windows.Controls;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Collections;
using System.Windows;
using System.Windows.Threading;
using Dranetia.Phoenix.DrareDor.Services;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Utils;




namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    /// <summary>
    /// Interaction logic for TimeTableSelection.xaml
    /// </summary>
    public partial class TimeTableSelection : UserControl
    {
        public TimeTableSelection()
        {
            InitializeComponent();
        }
    }
}
