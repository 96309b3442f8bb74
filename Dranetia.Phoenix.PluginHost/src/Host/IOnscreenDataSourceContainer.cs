using System;
using System.Collections.Generic;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.PluginHost.Host
{
    /// <summary>Which data sources are on screen, and as they come and go.</summary>
    public interface IOnscreenDataSourceContainer
    {
        IObservable<OnScreenDataSource> DataSourcesAddedToScreen { get; }

        IObservable<OnScreenDataSource> DataSourcesRemovedFromScreen { get; }

        IEnumerable<OnScreenDataSource> GetOnScreenDataSources();
    }
}
