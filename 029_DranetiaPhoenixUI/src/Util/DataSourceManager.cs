using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.ServiceModel;
using Microsoft.Practices.ServiceLocation;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Shared.Logging;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Core.Messages;
using Dranetia.Phoenix.UI.Plugins;
using Dranetia.Phoenix.UI.Repositories;
using Dranetia.Phoenix.UI.Services.DataSource;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity;
using Dranetia.Serenity.Internal;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The private constructor means no other class can create an instance. DataSources hands out
    /// the field itself, so every caller shares the same collection.
    /// </summary>
    public class DataSourceManager : IDataSourceManager
    {        
        private IAsyncCollection<DataSourceViewModel> _dataSources;

        private DataSourceManager()   
        {   
        }

        public IAsyncCollection<DataSourceViewModel> DataSources => _dataSources;
    }
}
