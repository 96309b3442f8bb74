using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using DataSourceModel = Dranetia.Phoenix.UI.Prime.SourceList.DataSourceModel;

namespace Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz
{
    /// <summary>
    /// Finds the PTZ cameras linked to a data source (the server's link list names them by address) and sends them a
    /// shared point through the source's PTZ controller, whose server steers the linked cameras.
    /// </summary>
    public class LinkedPtzManager : ILinkedPtzManager
    {
        private readonly ISecurityManager _securityManager;

        public LinkedPtzManager(ISecurityManager securityManager)
        {
            _securityManager = securityManager;
        }

        /// <summary>Whether the source has at least one linked PTZ camera.</summary>
        public bool IsLinkedPtzAvailable(DataSourceModel dataSource)
        {
            return (dataSource?.SerDataSource?.LinkedPtzInfo?.Count ?? 0) > 0;
        }

        /// <summary>The connected systems' data sources at the addresses of the source's linked cameras.</summary>
        public async Task<IList<DataSourceModel>> GetLinkedDataSources(DataSourceModel dataSource)
        {
            var addresses = new HashSet<string>(
                (dataSource?.SerDataSource?.LinkedPtzInfo ?? new List<ISerLinkedPtzInfo>()).Select(info => info.IP).Where(ip => !string.IsNullOrEmpty(ip)),
                StringComparer.OrdinalIgnoreCase);
            if (addresses.Count == 0)
            {
                return new List<DataSourceModel>();
            }

            IList<ISerDataSource> all = await _securityManager.Repository.GetAllDataSourcesAsync();
            return all.Where(ds => ds.ID != dataSource.SerDataSource.ID && addresses.Contains(ds.IP ?? string.Empty))
                .Select(ds => new DataSourceModel(ds))
                .ToList();
        }

        /// <summary>Whether the server gives the source a link list (an empty one counts).</summary>
        public bool IsLinked(DataSourceModel dataSource)
        {
            return dataSource?.SerDataSource?.LinkedPtzInfo != null;
        }

        /// <summary>Sends the point, in fractions of the source's frame (0..1), as a click to centre.</summary>
        public void SendLinkedPtzPoint(ISerPtzController serPtzController, double x, double y)
        {
            if (serPtzController == null)
            {
                return;
            }

            // -100..100 from the centre of the frame, Y upward, as a click to centre takes it.
            int xOffset = Convert.ToInt32(((x * 2.0) - 1.0) * 100);
            int yOffset = Convert.ToInt32(((y * 2.0) - 1.0) * 100);
            serPtzController.ClickToCenter(xOffset, -yOffset, 100).RunAsync();
        }
    }
}
