/*
 * MVVM Light message asking for alarm status; DataSource is optional and stays null when the
 * constructor is called without one.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Alerts.Messages
{
    public class AlarmStatusRequestMessage : MessageBase
    {
        public ISerDataSource DataSource { get; private set; }

        public AlarmStatusRequestMessage(ISerDataSource dataSource = null)
        {
            DataSource = dataSource;
        }
    }
}
