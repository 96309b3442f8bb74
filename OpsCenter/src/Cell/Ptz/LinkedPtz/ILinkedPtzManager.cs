/*
 * Finds which data sources are linked for PTZ and sends a point, as x and y values, to a PTZ
 * controller.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataSourceModel = Dranetia.Phoenix.UI.Prime.SourceList.DataSourceModel;

namespace Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz
{
    public interface ILinkedPtzManager
    {
        /// <summary>
        /// Synchronous check, unlike the asynchronous lookup of the linked sources.
        /// </summary>
        bool IsLinkedPtzAvailable(DataSourceModel dataSource);
        Task<IList<DataSourceModel>> GetLinkedDataSources(DataSourceModel dataSource);
        bool IsLinked(DataSourceModel dataSource);
        void SendLinkedPtzPoint(ISerPtzController serPtzController, double x, double y);
    }
}
