using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

using DataSourceType = Dranetia.Serenity.Interfaces.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Represents individual filters available for schedule data sources.
    /// <para>In addition to base filter <see cref="FilterBaseModel.FilterText"/>, this model provides filtering by 
    /// <see cref="DataSourceType"/></para>
    /// </summary>
    internal class FilterScheduleDataSources: FilterBaseModel
    {
        private DataSourceType _dataSourceType;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterScheduleDataSources"/> class.
        /// </summary>
        public FilterScheduleDataSources()
        {
            // ALL means no type restriction and serves as the neutral value for IsFilterEnabled
            // and Clear.
            _dataSourceType = DataSourceType.ALL;
        }

        public DataSourceType DataSourceType
        {
            get => _dataSourceType;
            set => Set(ref _dataSourceType, value);
        }

        public override bool IsFilterEnabled
        {
            get
            {
                // Enabled when there is text or the type differs from ALL. Clear restores both
                // defaults.
                return FilterText.HasValue() || DataSourceType != DataSourceType.ALL;
            }
        }

        public override void Clear()
        {
            FilterText = null;
            DataSourceType = DataSourceType.ALL;
        }
    }
}
