/*
 * Exposes a collection of data source view models through IDataSourceManager; with only a private
 * constructor, instances can be created only from within this class.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.ServiceModel;
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    public class DataSourceManager : IDataSourceManager
    {        
        private IAsyncCollection<DataSourceViewModel> _dataSources;

        private DataSourceManager()   
        {   
        }

        public IAsyncCollection<DataSourceViewModel> DataSources => _dataSources;
    }
}
