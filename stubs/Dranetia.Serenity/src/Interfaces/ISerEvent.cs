// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerEvent
    {
        string Ack_Client_Id { get; set; }

        string Ack_State { get; }

        string Ack_Time { get; }

        string Ack_User { get; }

        Task<EventPostResult> AcknowledgeAsync();

        bool Audible_Notify { get; }

        ISerDevice EmbeddedDevice { get; }

        string Generator_Device_ID { get; }

        Task<ISerAccessPoint> GetAccessPointFromProperties();

        string GetAccessPointIdFromProperties();

        int GetAlarmIndexFromProperties();

        Task<ISerAlarmInput> GetAlarmInputFromProperties();

        string GetAlarmInputIdFromProperties();

        Task<IList<ISerDataSource>> GetAllAssociatedDataSources();

        Task<ISerDataSource> GetDataSourceFromProperties();

        string GetDataSourceIdFromProperties();

        Task<IList<ISerDataSource>> GetDataSourcesFromResources();

        Dictionary<string, object> GetModChangesFromProperties();

        Task<ISerSituation> GetSituationAsync();

        Task<ISerDevice> GetSourceDeviceAsync();

        string ID { get; }

        bool IsClientPushAckEvent();

        bool IsClientPushEvent();

        IDictionary<string, object> Properties { get; }

        int Severity { get; }

        Task<EventPostResult> SilenceAsync(int seconds);

        string Situation_Type { get; }

        string Source_Client_ID { get; }

        string Source_Device_ID { get; }

        string Source_User_Name { get; }

        string SystemId { get; }

        string Time { get; }

        bool TryGetPayloadDataType<T>(out T dataType);

        bool TryGetRequestId(out Guid arg0);

        bool TryGetTabUpdateData(out ISerTabUpdate update);

        int Wakeup { get; }
    }
}
