/*
 * MvvmLight message that hands recipients the DataSourceModel that changed, fixed at construction.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
	public class DataSourceChangedMessage : MessageBase
	{
		public DataSourceChangedMessage(DataSourceModel datasource)
		{
			DataSource = datasource;
		}

		public DataSourceModel DataSource { get; private set; }
	}
}
