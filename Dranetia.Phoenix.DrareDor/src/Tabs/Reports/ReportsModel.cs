/*
 * Holds the report files returned by the service router, along with the service's ISerReports
 * value, and is kept by ReportsManager as its Reports property.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    public class ReportsModel : NotifyPropertyChangedBase
    {
        public IList<FileInfoModel> Reports { get; internal set; }
        public ISerReports SerReports { get; internal set; }
    }
}
