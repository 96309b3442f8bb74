using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>A server's analytic session seen as the session model the analytics screens use.</summary>
    public class SerAnalyticSessionAdapter : AnalyticSessionModel
    {
        public SerAnalyticSessionAdapter(ISerAnalyticSession session)
        {
            DataSourceId = session.DataSourceId;
            DataEncodingId = session.DataEncodingId;
            Source = session.Source;
        }
    }
}
