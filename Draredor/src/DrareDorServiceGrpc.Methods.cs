/*
 * Defines the client and server sides of a gRPC service named draredor.DrareDorService on top of
 * Protocol Buffers messages. There is one marshaller per message type, which turns messages into
 * bytes and back. Each RPC descriptor pairs the service and method name with a call shape (unary,
 * server streaming, client streaming or duplex) and with the marshallers for its request and
 * response. The client class sends every call through its CallInvoker using those descriptors,
 * while BindService links the same descriptors to the virtual handlers of an object derived from
 * DrareDorServiceBase, whose defaults answer Unimplemented. Any change to a name, call shape or
 * message type here changes the wire contract, so the other end must change with it.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Draredor {
  /// <summary>
  /// DrareDor gRPC Service
  /// </summary>
  public static partial class DrareDorService
  {
    /// <summary>
    /// Every call is routed as "/draredor.DrareDorService/&lt;MethodName&gt;". This string,
    /// including the proto package prefix and its case, must match the server exactly. Any
    /// difference makes every RPC fail with Unimplemented even though both sides compile.
    /// </summary>
    static readonly string __ServiceName = "draredor.DrareDorService";

    /// <summary>
    /// Each marshaller pairs a serializer and a parser for one message type. The lambda calls
    /// ToByteArray on every outgoing message, while ParseFrom is bound once, when the class is
    /// initialized, to the Parser instance of the message class and rebuilds a message from each
    /// incoming byte array. The client uses the serializer for requests and the parser for
    /// responses, and the server uses them the other way round, so one field serves both ends.
    /// Bytes that are not a valid encoding of the type make ParseFrom throw
    /// InvalidProtocolBufferException.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.ChangeStreamRequest> __Marshaller_ChangeStreamRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.ChangeStreamRequest.Parser.ParseFrom);
    /// <summary>
    /// Change is read only by the ChangeStream descriptor, as the element type of that server
    /// stream. Each Change the server writes is serialized on its own, so a long-lived stream costs
    /// one byte array per message.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.Change> __Marshaller_Change = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.Change.Parser.ParseFrom);
    /// <summary>
    /// Login and Logout each own a request marshaller and a response marshaller. None of these four
    /// types is shared with another RPC, so their layout affects only those two calls.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.LoginRequest> __Marshaller_LoginRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.LoginRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.LoginResponse> __Marshaller_LoginResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.LoginResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.LogoutRequest> __Marshaller_LogoutRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.LogoutRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.LogoutResponse> __Marshaller_LogoutResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.LogoutResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetLocalConfigRequest> __Marshaller_GetLocalConfigRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetLocalConfigRequest.Parser.ParseFrom);
    /// <summary>
    /// LocalConfig is the response of GetLocalConfig directly, without a wrapping response type, so
    /// every field of LocalConfig is part of what GetLocalConfig returns.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.LocalConfig> __Marshaller_LocalConfig = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.LocalConfig.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateLocalConfigRequest> __Marshaller_UpdateLocalConfigRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateLocalConfigRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateLocalConfigResponse> __Marshaller_UpdateLocalConfigResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateLocalConfigResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddSiteRequest> __Marshaller_AddSiteRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddSiteRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddSiteResponse> __Marshaller_AddSiteResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddSiteResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetSitesRequest> __Marshaller_GetSitesRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetSitesRequest.Parser.ParseFrom);
    /// <summary>
    /// Site is the element type of the GetSites stream. The server sends one Site per message
    /// rather than a list, so the client can see each site as soon as it is written.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.Site> __Marshaller_Site = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.Site.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.MonitorSiteRequest> __Marshaller_MonitorSiteRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.MonitorSiteRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.MonitorSiteResponse> __Marshaller_MonitorSiteResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.MonitorSiteResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveSiteRequest> __Marshaller_RemoveSiteRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveSiteRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveSiteResponse> __Marshaller_RemoveSiteResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveSiteResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateSiteRequest> __Marshaller_UpdateSiteRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateSiteRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateSiteResponse> __Marshaller_UpdateSiteResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateSiteResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddMdRequest> __Marshaller_AddMdRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddMdRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddMdResponse> __Marshaller_AddMdResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddMdResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetMdsRequest> __Marshaller_GetMdsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetMdsRequest.Parser.ParseFrom);
    /// <summary>
    /// Md is the element type written by the GetMds stream, one message per item, following the
    /// same pattern that Site follows for GetSites.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.Md> __Marshaller_Md = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.Md.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveMdRequest> __Marshaller_RemoveMdRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveMdRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveMdResponse> __Marshaller_RemoveMdResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveMdResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateMdRequest> __Marshaller_UpdateMdRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateMdRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateMdResponse> __Marshaller_UpdateMdResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateMdResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddDeviceRequest> __Marshaller_AddDeviceRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddDeviceRequest.Parser.ParseFrom);
    /// <summary>
    /// This marshaller is shared: AddDevice and AddGenericDevice both use it for their replies, so
    /// a change to AddDeviceResponse changes the reply of both RPCs at once.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.AddDeviceResponse> __Marshaller_AddDeviceResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddDeviceResponse.Parser.ParseFrom);
    /// <summary>
    /// AddGenericDeviceRequest has a marshaller for its request only. Its reply goes through the
    /// AddDeviceResponse marshaller above.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.AddGenericDeviceRequest> __Marshaller_AddGenericDeviceRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddGenericDeviceRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.DiscoverRequest> __Marshaller_DiscoverRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.DiscoverRequest.Parser.ParseFrom);
    /// <summary>
    /// The Discover and GetDevices descriptors share this marshaller, and both stream Device
    /// messages. Client code can handle elements from either stream the same way, and a change to
    /// Device alters both streams together.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.Device> __Marshaller_Device = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.Device.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetDevicesRequest> __Marshaller_GetDevicesRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetDevicesRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetSearchProtocolsRequest> __Marshaller_GetSearchProtocolsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetSearchProtocolsRequest.Parser.ParseFrom);
    /// <summary>
    /// Only GetSearchProtocols streams SearchProtocol messages, one per message.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.SearchProtocol> __Marshaller_SearchProtocol = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.SearchProtocol.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveDeviceRequest> __Marshaller_RemoveDeviceRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveDeviceRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveDeviceResponse> __Marshaller_RemoveDeviceResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveDeviceResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateDeviceRequest> __Marshaller_UpdateDeviceRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateDeviceRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateDeviceResponse> __Marshaller_UpdateDeviceResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateDeviceResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetDeviceCredentialsRequest> __Marshaller_GetDeviceCredentialsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetDeviceCredentialsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetDeviceCredentialsResponse> __Marshaller_GetDeviceCredentialsResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetDeviceCredentialsResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.ApplyDeviceCredentialsToSiteRequest> __Marshaller_ApplyDeviceCredentialsToSiteRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.ApplyDeviceCredentialsToSiteRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.ApplyDeviceCredentialsToSiteResponse> __Marshaller_ApplyDeviceCredentialsToSiteResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.ApplyDeviceCredentialsToSiteResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetDeviceDriversRequest> __Marshaller_GetDeviceDriversRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetDeviceDriversRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetDeviceDriversResponse> __Marshaller_GetDeviceDriversResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetDeviceDriversResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.DoesDeviceHaveDriverRequest> __Marshaller_DoesDeviceHaveDriverRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.DoesDeviceHaveDriverRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.DoesDeviceHaveDriverResponse> __Marshaller_DoesDeviceHaveDriverResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.DoesDeviceHaveDriverResponse.Parser.ParseFrom);
    /// <summary>
    /// GetSnapshot is unary, so the whole GetSnapshotResponse is serialized into a single byte
    /// array and sent as one message. GetFile works differently and spreads its response over a
    /// stream.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.GetSnapshotRequest> __Marshaller_GetSnapshotRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetSnapshotRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetSnapshotResponse> __Marshaller_GetSnapshotResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetSnapshotResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateDataSourceRequest> __Marshaller_UpdateDataSourceRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateDataSourceRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateDataSourceResponse> __Marshaller_UpdateDataSourceResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateDataSourceResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateAccessPointRequest> __Marshaller_UpdateAccessPointRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateAccessPointRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateAccessPointResponse> __Marshaller_UpdateAccessPointResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateAccessPointResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateAlarmInputRequest> __Marshaller_UpdateAlarmInputRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateAlarmInputRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateAlarmInputResponse> __Marshaller_UpdateAlarmInputResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateAlarmInputResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateRelayOutputRequest> __Marshaller_UpdateRelayOutputRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateRelayOutputRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateRelayOutputResponse> __Marshaller_UpdateRelayOutputResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateRelayOutputResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.TriggerRelayOutputRequest> __Marshaller_TriggerRelayOutputRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.TriggerRelayOutputRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.TriggerRelayOutputResponse> __Marshaller_TriggerRelayOutputResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.TriggerRelayOutputResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetConfigRequest> __Marshaller_GetConfigRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetConfigRequest.Parser.ParseFrom);
    /// <summary>
    /// ConfigSetting is the element type of the GetConfig server stream, with one ConfigSetting per
    /// message.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.ConfigSetting> __Marshaller_ConfigSetting = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.ConfigSetting.Parser.ParseFrom);
    /// <summary>
    /// SetConfigRequest and SetConfigResponse travel in opposite directions of the same duplex
    /// call. The client serializes requests and the server parses them, the reverse happens for
    /// responses, and the two directions may interleave in any order.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.SetConfigRequest> __Marshaller_SetConfigRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.SetConfigRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.SetConfigResponse> __Marshaller_SetConfigResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.SetConfigResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetReportSchemasRequest> __Marshaller_GetReportSchemasRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetReportSchemasRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.ReportSchema> __Marshaller_ReportSchema = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.ReportSchema.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GenerateReportRequest> __Marshaller_GenerateReportRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GenerateReportRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GenerateReportResponse> __Marshaller_GenerateReportResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GenerateReportResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddReportTemplateRequest> __Marshaller_AddReportTemplateRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddReportTemplateRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddReportTemplateResponse> __Marshaller_AddReportTemplateResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddReportTemplateResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetReportTemplatesRequest> __Marshaller_GetReportTemplatesRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetReportTemplatesRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.ReportTemplate> __Marshaller_ReportTemplate = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.ReportTemplate.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveReportTemplateRequest> __Marshaller_RemoveReportTemplateRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveReportTemplateRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveReportTemplateResponse> __Marshaller_RemoveReportTemplateResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveReportTemplateResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateReportTemplateRequest> __Marshaller_UpdateReportTemplateRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateReportTemplateRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.UpdateReportTemplateResponse> __Marshaller_UpdateReportTemplateResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.UpdateReportTemplateResponse.Parser.ParseFrom);
    /// <summary>
    /// AddFileRequest belongs to AddFile, the only client-streaming RPC here. The client serializes
    /// one AddFileRequest per write and the server parses each one as it arrives, before a single
    /// AddFileResponse comes back.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.AddFileRequest> __Marshaller_AddFileRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddFileRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AddFileResponse> __Marshaller_AddFileResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AddFileResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetFileRequest> __Marshaller_GetFileRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetFileRequest.Parser.ParseFrom);
    /// <summary>
    /// GetFileResponse is the element type of the GetFile server stream, so one read arrives as a
    /// sequence of these messages rather than as a single response.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.GetFileResponse> __Marshaller_GetFileResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetFileResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetFileInfoRequest> __Marshaller_GetFileInfoRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetFileInfoRequest.Parser.ParseFrom);
    /// <summary>
    /// Only GetFileInfo streams FileInfo messages, one per message.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.FileInfo> __Marshaller_FileInfo = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.FileInfo.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveFileRequest> __Marshaller_RemoveFileRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveFileRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.RemoveFileResponse> __Marshaller_RemoveFileResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.RemoveFileResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetAnalyticRulesRequest> __Marshaller_GetAnalyticRulesRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetAnalyticRulesRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetAnalyticRulesResponse> __Marshaller_GetAnalyticRulesResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetAnalyticRulesResponse.Parser.ParseFrom);
    /// <summary>
    /// The request type is named AnalyticRulesConfigRequest while the RPC that uses it is
    /// SaveAnalyticRules. The method name on the wire comes from the descriptor string, not from
    /// this type name.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.AnalyticRulesConfigRequest> __Marshaller_AnalyticRulesConfigRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AnalyticRulesConfigRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.AnalyticRulesConfigResponse> __Marshaller_AnalyticRulesConfigResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.AnalyticRulesConfigResponse.Parser.ParseFrom);
    /// <summary>
    /// The Ptz marshallers below serve three unary RPCs, and each RPC has its own request and
    /// response type. None of these types is shared.
    /// </summary>
    static readonly grpc::Marshaller<global::Draredor.GetPtzPresetsRequest> __Marshaller_GetPtzPresetsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetPtzPresetsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.GetPtzPresetsResponse> __Marshaller_GetPtzPresetsResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.GetPtzPresetsResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.CreatePtzPresetRequest> __Marshaller_CreatePtzPresetRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.CreatePtzPresetRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.CreatePtzPresetResponse> __Marshaller_CreatePtzPresetResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.CreatePtzPresetResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.TriggerPtzPresetRequest> __Marshaller_TriggerPtzPresetRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.TriggerPtzPresetRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Draredor.TriggerPtzPresetResponse> __Marshaller_TriggerPtzPresetResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Draredor.TriggerPtzPresetResponse.Parser.ParseFrom);

    /// <summary>
    /// Static readonly fields in this class are initialized in the order they appear. Each
    /// marshaller must therefore stay above the descriptor that reads it, and __ServiceName must
    /// stay above all descriptors; a descriptor moved higher would be built with null in their
    /// place. ChangeStream is server streaming: one ChangeStreamRequest opens the call, and the
    /// server may then write any number of Change messages until its handler completes or the call
    /// is cancelled.
    /// </summary>
    static readonly grpc::Method<global::Draredor.ChangeStreamRequest, global::Draredor.Change> __Method_ChangeStream = new grpc::Method<global::Draredor.ChangeStreamRequest, global::Draredor.Change>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "ChangeStream",
        __Marshaller_ChangeStreamRequest,
        __Marshaller_Change);

    /// <summary>
    /// Login is unary, with one LoginRequest in and one LoginResponse out, and its full path is
    /// "/draredor.DrareDorService/Login". The server matches the name string, not the field name,
    /// so changing the string on one side alone turns every login into an Unimplemented error.
    /// </summary>
    static readonly grpc::Method<global::Draredor.LoginRequest, global::Draredor.LoginResponse> __Method_Login = new grpc::Method<global::Draredor.LoginRequest, global::Draredor.LoginResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Login",
        __Marshaller_LoginRequest,
        __Marshaller_LoginResponse);

    /// <summary>
    /// Logout is unary. This field is read by the Logout and LogoutAsync client overloads and by
    /// BindService, which ties it to DrareDorServiceBase.Logout.
    /// </summary>
    static readonly grpc::Method<global::Draredor.LogoutRequest, global::Draredor.LogoutResponse> __Method_Logout = new grpc::Method<global::Draredor.LogoutRequest, global::Draredor.LogoutResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Logout",
        __Marshaller_LogoutRequest,
        __Marshaller_LogoutResponse);

    /// <summary>
    /// GetLocalConfig is unary and answers with LocalConfig itself instead of a wrapper response.
    /// The generic arguments fix this type for the base handler and for all client overloads, so
    /// changing the response type means changing all of them together.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetLocalConfigRequest, global::Draredor.LocalConfig> __Method_GetLocalConfig = new grpc::Method<global::Draredor.GetLocalConfigRequest, global::Draredor.LocalConfig>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetLocalConfig",
        __Marshaller_GetLocalConfigRequest,
        __Marshaller_LocalConfig);

    /// <summary>
    /// UpdateLocalConfig is unary. The MethodType given here decides which CallInvoker entry point
    /// the client overloads use and which handler shape BindService pairs with it, so it has to
    /// agree with both the client overloads and the override in DrareDorServiceBase.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateLocalConfigRequest, global::Draredor.UpdateLocalConfigResponse> __Method_UpdateLocalConfig = new grpc::Method<global::Draredor.UpdateLocalConfigRequest, global::Draredor.UpdateLocalConfigResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateLocalConfig",
        __Marshaller_UpdateLocalConfigRequest,
        __Marshaller_UpdateLocalConfigResponse);

    /// <summary>
    /// AddSite is unary: it sends one AddSiteRequest and receives one AddSiteResponse, and no other
    /// RPC here uses either of their marshallers.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AddSiteRequest, global::Draredor.AddSiteResponse> __Method_AddSite = new grpc::Method<global::Draredor.AddSiteRequest, global::Draredor.AddSiteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddSite",
        __Marshaller_AddSiteRequest,
        __Marshaller_AddSiteResponse);

    /// <summary>
    /// GetSites is server streaming: the client gets an AsyncServerStreamingCall of Site, and the
    /// server handler gets an IServerStreamWriter of Site. The stream ends when the handler's Task
    /// completes, and a stream with zero Site messages that ends with OK is a valid, successful
    /// result.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetSitesRequest, global::Draredor.Site> __Method_GetSites = new grpc::Method<global::Draredor.GetSitesRequest, global::Draredor.Site>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetSites",
        __Marshaller_GetSitesRequest,
        __Marshaller_Site);

    /// <summary>
    /// MonitorSite is unary despite its name: a single MonitorSiteResponse ends the call, and
    /// nothing more arrives through this descriptor afterwards.
    /// </summary>
    static readonly grpc::Method<global::Draredor.MonitorSiteRequest, global::Draredor.MonitorSiteResponse> __Method_MonitorSite = new grpc::Method<global::Draredor.MonitorSiteRequest, global::Draredor.MonitorSiteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "MonitorSite",
        __Marshaller_MonitorSiteRequest,
        __Marshaller_MonitorSiteResponse);

    /// <summary>
    /// RemoveSite is unary. The client reads this field from RemoveSite and RemoveSiteAsync, and
    /// BindService maps its full path to DrareDorServiceBase.RemoveSite.
    /// </summary>
    static readonly grpc::Method<global::Draredor.RemoveSiteRequest, global::Draredor.RemoveSiteResponse> __Method_RemoveSite = new grpc::Method<global::Draredor.RemoveSiteRequest, global::Draredor.RemoveSiteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveSite",
        __Marshaller_RemoveSiteRequest,
        __Marshaller_RemoveSiteResponse);

    /// <summary>
    /// UpdateSite is unary. No other descriptor uses its request or response type, so their layout
    /// can change without affecting the wire format of any other RPC.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateSiteRequest, global::Draredor.UpdateSiteResponse> __Method_UpdateSite = new grpc::Method<global::Draredor.UpdateSiteRequest, global::Draredor.UpdateSiteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateSite",
        __Marshaller_UpdateSiteRequest,
        __Marshaller_UpdateSiteResponse);

    /// <summary>
    /// AddMd is unary and pairs AddMdRequest with AddMdResponse. Like every unary descriptor here,
    /// it is used by a blocking client path and an async client path that send identical bytes.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AddMdRequest, global::Draredor.AddMdResponse> __Method_AddMd = new grpc::Method<global::Draredor.AddMdRequest, global::Draredor.AddMdResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddMd",
        __Marshaller_AddMdRequest,
        __Marshaller_AddMdResponse);

    /// <summary>
    /// GetMds is server streaming with Md as the element type, so the server may write any number
    /// of Md messages before it finishes.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetMdsRequest, global::Draredor.Md> __Method_GetMds = new grpc::Method<global::Draredor.GetMdsRequest, global::Draredor.Md>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetMds",
        __Marshaller_GetMdsRequest,
        __Marshaller_Md);

    /// <summary>
    /// RemoveMd is unary, and its full path is "/draredor.DrareDorService/RemoveMd". The method
    /// part is matched case-sensitively.
    /// </summary>
    static readonly grpc::Method<global::Draredor.RemoveMdRequest, global::Draredor.RemoveMdResponse> __Method_RemoveMd = new grpc::Method<global::Draredor.RemoveMdRequest, global::Draredor.RemoveMdResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveMd",
        __Marshaller_RemoveMdRequest,
        __Marshaller_RemoveMdResponse);

    /// <summary>
    /// UpdateMd is unary. Renaming the C# field has no effect on the wire, but renaming the
    /// "UpdateMd" string changes the path the server must expose.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateMdRequest, global::Draredor.UpdateMdResponse> __Method_UpdateMd = new grpc::Method<global::Draredor.UpdateMdRequest, global::Draredor.UpdateMdResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateMd",
        __Marshaller_UpdateMdRequest,
        __Marshaller_UpdateMdResponse);

    /// <summary>
    /// AddDevice is unary. AddGenericDevice also uses its AddDeviceResponse marshaller, so the
    /// reply format of this RPC cannot change on its own.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AddDeviceRequest, global::Draredor.AddDeviceResponse> __Method_AddDevice = new grpc::Method<global::Draredor.AddDeviceRequest, global::Draredor.AddDeviceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddDevice",
        __Marshaller_AddDeviceRequest,
        __Marshaller_AddDeviceResponse);

    /// <summary>
    /// AddGenericDevice has its own request type and method name but reuses AddDeviceResponse and
    /// its marshaller. Callers can handle replies from both add paths with one piece of code, while
    /// the server still routes the two RPCs separately by name.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AddGenericDeviceRequest, global::Draredor.AddDeviceResponse> __Method_AddGenericDevice = new grpc::Method<global::Draredor.AddGenericDeviceRequest, global::Draredor.AddDeviceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddGenericDevice",
        __Marshaller_AddGenericDeviceRequest,
        __Marshaller_AddDeviceResponse);

    /// <summary>
    /// Discover is server streaming and sends Device messages. The client knows the stream is over
    /// only when MoveNext returns false, and a deadline in the call options limits how long the
    /// stream may run.
    /// </summary>
    static readonly grpc::Method<global::Draredor.DiscoverRequest, global::Draredor.Device> __Method_Discover = new grpc::Method<global::Draredor.DiscoverRequest, global::Draredor.Device>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "Discover",
        __Marshaller_DiscoverRequest,
        __Marshaller_Device);

    /// <summary>
    /// GetDevices streams the same Device type, through the same marshaller, as Discover. On the
    /// wire the two are told apart only by method name, so the strings "Discover" and "GetDevices"
    /// must stay distinct.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetDevicesRequest, global::Draredor.Device> __Method_GetDevices = new grpc::Method<global::Draredor.GetDevicesRequest, global::Draredor.Device>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetDevices",
        __Marshaller_GetDevicesRequest,
        __Marshaller_Device);

    /// <summary>
    /// GetSearchProtocols is server streaming with SearchProtocol as its element type. Its request
    /// type and element type belong to this RPC alone.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetSearchProtocolsRequest, global::Draredor.SearchProtocol> __Method_GetSearchProtocols = new grpc::Method<global::Draredor.GetSearchProtocolsRequest, global::Draredor.SearchProtocol>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetSearchProtocols",
        __Marshaller_GetSearchProtocolsRequest,
        __Marshaller_SearchProtocol);

    /// <summary>
    /// RemoveDevice is unary. BindService connects this descriptor to
    /// DrareDorServiceBase.RemoveDevice, and without an override that handler answers
    /// Unimplemented.
    /// </summary>
    static readonly grpc::Method<global::Draredor.RemoveDeviceRequest, global::Draredor.RemoveDeviceResponse> __Method_RemoveDevice = new grpc::Method<global::Draredor.RemoveDeviceRequest, global::Draredor.RemoveDeviceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveDevice",
        __Marshaller_RemoveDeviceRequest,
        __Marshaller_RemoveDeviceResponse);

    /// <summary>
    /// UpdateDevice is unary, with one UpdateDeviceRequest in and one UpdateDeviceResponse out, and
    /// neither type is used by another RPC.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateDeviceRequest, global::Draredor.UpdateDeviceResponse> __Method_UpdateDevice = new grpc::Method<global::Draredor.UpdateDeviceRequest, global::Draredor.UpdateDeviceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateDevice",
        __Marshaller_UpdateDeviceRequest,
        __Marshaller_UpdateDeviceResponse);

    /// <summary>
    /// GetDeviceCredentials is unary. Its response arrives as one message after the server handler
    /// completes, never as a stream of parts.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetDeviceCredentialsRequest, global::Draredor.GetDeviceCredentialsResponse> __Method_GetDeviceCredentials = new grpc::Method<global::Draredor.GetDeviceCredentialsRequest, global::Draredor.GetDeviceCredentialsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDeviceCredentials",
        __Marshaller_GetDeviceCredentialsRequest,
        __Marshaller_GetDeviceCredentialsResponse);

    /// <summary>
    /// ApplyDeviceCredentialsToSite is unary. This long name string must match the server's RPC
    /// name character for character, including case.
    /// </summary>
    static readonly grpc::Method<global::Draredor.ApplyDeviceCredentialsToSiteRequest, global::Draredor.ApplyDeviceCredentialsToSiteResponse> __Method_ApplyDeviceCredentialsToSite = new grpc::Method<global::Draredor.ApplyDeviceCredentialsToSiteRequest, global::Draredor.ApplyDeviceCredentialsToSiteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ApplyDeviceCredentialsToSite",
        __Marshaller_ApplyDeviceCredentialsToSiteRequest,
        __Marshaller_ApplyDeviceCredentialsToSiteResponse);

    /// <summary>
    /// GetDeviceDrivers is unary and returns one GetDeviceDriversResponse. GetDevices is different:
    /// its results arrive one Device at a time over a stream.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetDeviceDriversRequest, global::Draredor.GetDeviceDriversResponse> __Method_GetDeviceDrivers = new grpc::Method<global::Draredor.GetDeviceDriversRequest, global::Draredor.GetDeviceDriversResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetDeviceDrivers",
        __Marshaller_GetDeviceDriversRequest,
        __Marshaller_GetDeviceDriversResponse);

    /// <summary>
    /// DoesDeviceHaveDriver is unary, and its request and response types belong to it alone.
    /// </summary>
    static readonly grpc::Method<global::Draredor.DoesDeviceHaveDriverRequest, global::Draredor.DoesDeviceHaveDriverResponse> __Method_DoesDeviceHaveDriver = new grpc::Method<global::Draredor.DoesDeviceHaveDriverRequest, global::Draredor.DoesDeviceHaveDriverResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DoesDeviceHaveDriver",
        __Marshaller_DoesDeviceHaveDriverRequest,
        __Marshaller_DoesDeviceHaveDriverResponse);

    /// <summary>
    /// GetSnapshot is unary, so the whole response is one message and is subject to the channel's
    /// maximum receive message size. A larger response fails the call instead of arriving in parts.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetSnapshotRequest, global::Draredor.GetSnapshotResponse> __Method_GetSnapshot = new grpc::Method<global::Draredor.GetSnapshotRequest, global::Draredor.GetSnapshotResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetSnapshot",
        __Marshaller_GetSnapshotRequest,
        __Marshaller_GetSnapshotResponse);

    /// <summary>
    /// UpdateDataSource is unary with its own request and response types. UpdateAccessPoint,
    /// UpdateAlarmInput, UpdateRelayOutput and TriggerRelayOutput below follow the same pattern.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateDataSourceRequest, global::Draredor.UpdateDataSourceResponse> __Method_UpdateDataSource = new grpc::Method<global::Draredor.UpdateDataSourceRequest, global::Draredor.UpdateDataSourceResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateDataSource",
        __Marshaller_UpdateDataSourceRequest,
        __Marshaller_UpdateDataSourceResponse);

    /// <summary>
    /// UpdateAccessPoint is unary. Its client methods are UpdateAccessPoint and
    /// UpdateAccessPointAsync, and each has a convenience overload and a CallOptions overload.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateAccessPointRequest, global::Draredor.UpdateAccessPointResponse> __Method_UpdateAccessPoint = new grpc::Method<global::Draredor.UpdateAccessPointRequest, global::Draredor.UpdateAccessPointResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateAccessPoint",
        __Marshaller_UpdateAccessPointRequest,
        __Marshaller_UpdateAccessPointResponse);

    /// <summary>
    /// UpdateAlarmInput is unary, and its full path is
    /// "/draredor.DrareDorService/UpdateAlarmInput".
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateAlarmInputRequest, global::Draredor.UpdateAlarmInputResponse> __Method_UpdateAlarmInput = new grpc::Method<global::Draredor.UpdateAlarmInputRequest, global::Draredor.UpdateAlarmInputResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateAlarmInput",
        __Marshaller_UpdateAlarmInputRequest,
        __Marshaller_UpdateAlarmInputResponse);

    /// <summary>
    /// UpdateRelayOutput is unary, and every call to it reaches the server override of the same
    /// name through BindService.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateRelayOutputRequest, global::Draredor.UpdateRelayOutputResponse> __Method_UpdateRelayOutput = new grpc::Method<global::Draredor.UpdateRelayOutputRequest, global::Draredor.UpdateRelayOutputResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateRelayOutput",
        __Marshaller_UpdateRelayOutputRequest,
        __Marshaller_UpdateRelayOutputResponse);

    /// <summary>
    /// TriggerRelayOutput is unary. The client gets a single TriggerRelayOutputResponse once the
    /// server handler's Task completes, or an RpcException if the call fails.
    /// </summary>
    static readonly grpc::Method<global::Draredor.TriggerRelayOutputRequest, global::Draredor.TriggerRelayOutputResponse> __Method_TriggerRelayOutput = new grpc::Method<global::Draredor.TriggerRelayOutputRequest, global::Draredor.TriggerRelayOutputResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TriggerRelayOutput",
        __Marshaller_TriggerRelayOutputRequest,
        __Marshaller_TriggerRelayOutputResponse);

    /// <summary>
    /// GetConfig is server streaming of ConfigSetting messages. The server writes them one by one,
    /// and only while its handler's Task is still running.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetConfigRequest, global::Draredor.ConfigSetting> __Method_GetConfig = new grpc::Method<global::Draredor.GetConfigRequest, global::Draredor.ConfigSetting>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetConfig",
        __Marshaller_GetConfigRequest,
        __Marshaller_ConfigSetting);

    /// <summary>
    /// SetConfig is the only duplex streaming RPC here: both sides may read and write independently
    /// while the call is open. The client call method takes no request, because every
    /// SetConfigRequest goes through the request stream.
    /// </summary>
    static readonly grpc::Method<global::Draredor.SetConfigRequest, global::Draredor.SetConfigResponse> __Method_SetConfig = new grpc::Method<global::Draredor.SetConfigRequest, global::Draredor.SetConfigResponse>(
        grpc::MethodType.DuplexStreaming,
        __ServiceName,
        "SetConfig",
        __Marshaller_SetConfigRequest,
        __Marshaller_SetConfigResponse);

    /// <summary>
    /// GetReportSchemas is server streaming: one GetReportSchemasRequest opens the call, and
    /// ReportSchema messages follow until the server handler completes.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetReportSchemasRequest, global::Draredor.ReportSchema> __Method_GetReportSchemas = new grpc::Method<global::Draredor.GetReportSchemasRequest, global::Draredor.ReportSchema>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetReportSchemas",
        __Marshaller_GetReportSchemasRequest,
        __Marshaller_ReportSchema);

    /// <summary>
    /// GenerateReport is unary, so the whole GenerateReportResponse comes back as one message after
    /// the server handler completes, with no partial results along the way.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GenerateReportRequest, global::Draredor.GenerateReportResponse> __Method_GenerateReport = new grpc::Method<global::Draredor.GenerateReportRequest, global::Draredor.GenerateReportResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GenerateReport",
        __Marshaller_GenerateReportRequest,
        __Marshaller_GenerateReportResponse);

    /// <summary>
    /// AddReportTemplate is unary. Of the four report template RPCs (add, get, remove and update),
    /// only GetReportTemplates streams.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AddReportTemplateRequest, global::Draredor.AddReportTemplateResponse> __Method_AddReportTemplate = new grpc::Method<global::Draredor.AddReportTemplateRequest, global::Draredor.AddReportTemplateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddReportTemplate",
        __Marshaller_AddReportTemplateRequest,
        __Marshaller_AddReportTemplateResponse);

    /// <summary>
    /// GetReportTemplates is server streaming. Each ReportTemplate is a separate message, so the
    /// client can process templates as they arrive.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetReportTemplatesRequest, global::Draredor.ReportTemplate> __Method_GetReportTemplates = new grpc::Method<global::Draredor.GetReportTemplatesRequest, global::Draredor.ReportTemplate>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetReportTemplates",
        __Marshaller_GetReportTemplatesRequest,
        __Marshaller_ReportTemplate);

    /// <summary>
    /// RemoveReportTemplate is unary and is routed by the string "RemoveReportTemplate" under the
    /// service name above.
    /// </summary>
    static readonly grpc::Method<global::Draredor.RemoveReportTemplateRequest, global::Draredor.RemoveReportTemplateResponse> __Method_RemoveReportTemplate = new grpc::Method<global::Draredor.RemoveReportTemplateRequest, global::Draredor.RemoveReportTemplateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveReportTemplate",
        __Marshaller_RemoveReportTemplateRequest,
        __Marshaller_RemoveReportTemplateResponse);

    /// <summary>
    /// UpdateReportTemplate is unary, with one UpdateReportTemplateRequest in and one
    /// UpdateReportTemplateResponse out.
    /// </summary>
    static readonly grpc::Method<global::Draredor.UpdateReportTemplateRequest, global::Draredor.UpdateReportTemplateResponse> __Method_UpdateReportTemplate = new grpc::Method<global::Draredor.UpdateReportTemplateRequest, global::Draredor.UpdateReportTemplateResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "UpdateReportTemplate",
        __Marshaller_UpdateReportTemplateRequest,
        __Marshaller_UpdateReportTemplateResponse);

    /// <summary>
    /// AddFile is the only client-streaming RPC. The client writes any number of AddFileRequest
    /// messages, completes the request stream, and then receives exactly one AddFileResponse; the
    /// server sees the requests through an IAsyncStreamReader.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AddFileRequest, global::Draredor.AddFileResponse> __Method_AddFile = new grpc::Method<global::Draredor.AddFileRequest, global::Draredor.AddFileResponse>(
        grpc::MethodType.ClientStreaming,
        __ServiceName,
        "AddFile",
        __Marshaller_AddFileRequest,
        __Marshaller_AddFileResponse);

    /// <summary>
    /// GetFile is server streaming: after one GetFileRequest, a sequence of GetFileResponse
    /// messages follows, so the response is spread over several messages rather than packed into
    /// one as in the unary calls.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetFileRequest, global::Draredor.GetFileResponse> __Method_GetFile = new grpc::Method<global::Draredor.GetFileRequest, global::Draredor.GetFileResponse>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetFile",
        __Marshaller_GetFileRequest,
        __Marshaller_GetFileResponse);

    /// <summary>
    /// GetFileInfo is also server streaming and writes FileInfo messages. A client must read until
    /// MoveNext returns false to see all of them.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetFileInfoRequest, global::Draredor.FileInfo> __Method_GetFileInfo = new grpc::Method<global::Draredor.GetFileInfoRequest, global::Draredor.FileInfo>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "GetFileInfo",
        __Marshaller_GetFileInfoRequest,
        __Marshaller_FileInfo);

    /// <summary>
    /// RemoveFile is unary. Of the four file RPCs, it is the only one that streams neither its
    /// requests nor its responses.
    /// </summary>
    static readonly grpc::Method<global::Draredor.RemoveFileRequest, global::Draredor.RemoveFileResponse> __Method_RemoveFile = new grpc::Method<global::Draredor.RemoveFileRequest, global::Draredor.RemoveFileResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RemoveFile",
        __Marshaller_RemoveFileRequest,
        __Marshaller_RemoveFileResponse);

    /// <summary>
    /// GetAnalyticRules is unary and returns its whole result in one GetAnalyticRulesResponse.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetAnalyticRulesRequest, global::Draredor.GetAnalyticRulesResponse> __Method_GetAnalyticRules = new grpc::Method<global::Draredor.GetAnalyticRulesRequest, global::Draredor.GetAnalyticRulesResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetAnalyticRules",
        __Marshaller_GetAnalyticRulesRequest,
        __Marshaller_GetAnalyticRulesResponse);

    /// <summary>
    /// The wire name is "SaveAnalyticRules", while the request and response types are
    /// AnalyticRulesConfigRequest and AnalyticRulesConfigResponse. The path is built only from the
    /// service name and this string, so the type names play no part in routing.
    /// </summary>
    static readonly grpc::Method<global::Draredor.AnalyticRulesConfigRequest, global::Draredor.AnalyticRulesConfigResponse> __Method_SaveAnalyticRules = new grpc::Method<global::Draredor.AnalyticRulesConfigRequest, global::Draredor.AnalyticRulesConfigResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SaveAnalyticRules",
        __Marshaller_AnalyticRulesConfigRequest,
        __Marshaller_AnalyticRulesConfigResponse);

    /// <summary>
    /// GetPtzPresets is unary and returns one GetPtzPresetsResponse, rather than streaming presets
    /// the way GetReportTemplates streams templates.
    /// </summary>
    static readonly grpc::Method<global::Draredor.GetPtzPresetsRequest, global::Draredor.GetPtzPresetsResponse> __Method_GetPtzPresets = new grpc::Method<global::Draredor.GetPtzPresetsRequest, global::Draredor.GetPtzPresetsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetPtzPresets",
        __Marshaller_GetPtzPresetsRequest,
        __Marshaller_GetPtzPresetsResponse);

    /// <summary>
    /// CreatePtzPreset is unary, with its own request and response types.
    /// </summary>
    static readonly grpc::Method<global::Draredor.CreatePtzPresetRequest, global::Draredor.CreatePtzPresetResponse> __Method_CreatePtzPreset = new grpc::Method<global::Draredor.CreatePtzPresetRequest, global::Draredor.CreatePtzPresetResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CreatePtzPreset",
        __Marshaller_CreatePtzPresetRequest,
        __Marshaller_CreatePtzPresetResponse);

    /// <summary>
    /// TriggerPtzPreset is the last descriptor and the last registration in BindService. A new RPC
    /// needs a descriptor like this one plus a base handler, client overloads and an AddMethod
    /// line; without all of these the server answers Unimplemented for it.
    /// </summary>
    static readonly grpc::Method<global::Draredor.TriggerPtzPresetRequest, global::Draredor.TriggerPtzPresetResponse> __Method_TriggerPtzPreset = new grpc::Method<global::Draredor.TriggerPtzPresetRequest, global::Draredor.TriggerPtzPresetResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TriggerPtzPreset",
        __Marshaller_TriggerPtzPresetRequest,
        __Marshaller_TriggerPtzPresetResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // The index 0 holds only while this service is the first service declared in the proto file
      // behind DrareDorReflection. If another service is declared ahead of it, this property
      // silently returns the wrong descriptor, and code that reflects over it (for example server
      // reflection) will describe the wrong RPCs.
      get { return global::Draredor.DrareDorReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of DrareDorService</summary>
    public abstract partial class DrareDorServiceBase
    {
      /// <summary>
      /// Streaming RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task ChangeStream(global::Draredor.ChangeStreamRequest request, grpc::IServerStreamWriter<global::Draredor.Change> responseStream, grpc::ServerCallContext context)
      {
        // Every handler in this base class starts as this throw. A subclass serves an RPC only by
        // overriding its handler, and it must not call base, because that would end the call with
        // this same Unimplemented status. For ChangeStream the status arrives before any Change is
        // written, so the client's first MoveNext throws RpcException.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Unary RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.LoginResponse> Login(global::Draredor.LoginRequest request, grpc::ServerCallContext context)
      {
        // The client sees this as an RpcException with StatusCode.Unimplemented and an empty
        // detail string. That is the same status code a server gives for a method it has not
        // registered at all.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.LogoutResponse> Logout(global::Draredor.LogoutRequest request, grpc::ServerCallContext context)
      {
        // The exception is thrown when the handler is invoked instead of being returned as a
        // faulted Task. The server runtime turns either form into the call's final status.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.LocalConfig> GetLocalConfig(global::Draredor.GetLocalConfigRequest request, grpc::ServerCallContext context)
      {
        // An override returns the LocalConfig through the Task; this default never produces one.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Server configuration
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateLocalConfigResponse> UpdateLocalConfig(global::Draredor.UpdateLocalConfigRequest request, grpc::ServerCallContext context)
      {
        // An UpdateLocalConfig override receives the parsed request and the ServerCallContext,
        // from which it can read the request headers, the deadline and the cancellation token.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Site RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.AddSiteResponse> AddSite(global::Draredor.AddSiteRequest request, grpc::ServerCallContext context)
      {
        // By the time this throws, the AddSiteRequest has already been parsed, so a malformed
        // request fails before it reaches any handler.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetSites(global::Draredor.GetSitesRequest request, grpc::IServerStreamWriter<global::Draredor.Site> responseStream, grpc::ServerCallContext context)
      {
        // For GetSites this throw means no Site message is written, so a client reading the stream
        // gets RpcException on its first MoveNext instead of a false return.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.MonitorSiteResponse> MonitorSite(global::Draredor.MonitorSiteRequest request, grpc::ServerCallContext context)
      {
        // An async override is enough for MonitorSite, because the base signature already returns
        // Task of MonitorSiteResponse.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.RemoveSiteResponse> RemoveSite(global::Draredor.RemoveSiteRequest request, grpc::ServerCallContext context)
      {
        // A client calling RemoveSite against this default receives RpcException with
        // StatusCode.Unimplemented, from either the blocking or the async form.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateSiteResponse> UpdateSite(global::Draredor.UpdateSiteRequest request, grpc::ServerCallContext context)
      {
        // The empty string is the status detail the client reads from RpcException.Status.Detail.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.AddMdResponse> AddMd(global::Draredor.AddMdRequest request, grpc::ServerCallContext context)
      {
        // An override decides the AddMdResponse; this default only ends the call.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetMds(global::Draredor.GetMdsRequest request, grpc::IServerStreamWriter<global::Draredor.Md> responseStream, grpc::ServerCallContext context)
      {
        // The GetMds default writes nothing to responseStream before the Unimplemented status ends
        // the call.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.RemoveMdResponse> RemoveMd(global::Draredor.RemoveMdRequest request, grpc::ServerCallContext context)
      {
        // The RemoveMd default ends the call with Unimplemented and an empty detail before any
        // work is done.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateMdResponse> UpdateMd(global::Draredor.UpdateMdRequest request, grpc::ServerCallContext context)
      {
        // An override can end the call with a different status by throwing its own RpcException,
        // as this default does with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Device RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.AddDeviceResponse> AddDevice(global::Draredor.AddDeviceRequest request, grpc::ServerCallContext context)
      {
        // Overriding AddDevice does not cover AddGenericDevice. That RPC has its own handler
        // below, even though both return AddDeviceResponse.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.AddDeviceResponse> AddGenericDevice(global::Draredor.AddGenericDeviceRequest request, grpc::ServerCallContext context)
      {
        // AddGenericDevice needs its own override before the server will serve it.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task Discover(global::Draredor.DiscoverRequest request, grpc::IServerStreamWriter<global::Draredor.Device> responseStream, grpc::ServerCallContext context)
      {
        // Under this default no Device reaches the client, and its first MoveNext throws
        // RpcException with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetDevices(global::Draredor.GetDevicesRequest request, grpc::IServerStreamWriter<global::Draredor.Device> responseStream, grpc::ServerCallContext context)
      {
        // Overriding Discover still leaves GetDevices answering Unimplemented, because the two
        // share only their message types.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetSearchProtocols(global::Draredor.GetSearchProtocolsRequest request, grpc::IServerStreamWriter<global::Draredor.SearchProtocol> responseStream, grpc::ServerCallContext context)
      {
        // An override writes each SearchProtocol with responseStream.WriteAsync and awaits each
        // write before starting the next, since the writer allows only one pending write at a
        // time.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.RemoveDeviceResponse> RemoveDevice(global::Draredor.RemoveDeviceRequest request, grpc::ServerCallContext context)
      {
        // Under this default, Unimplemented reaches the client as an RpcException thrown from
        // RemoveDevice or from awaiting RemoveDeviceAsync.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateDeviceResponse> UpdateDevice(global::Draredor.UpdateDeviceRequest request, grpc::ServerCallContext context)
      {
        // An UpdateDevice override may return Task.FromResult as well as being an async method;
        // both satisfy this signature.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.GetDeviceCredentialsResponse> GetDeviceCredentials(global::Draredor.GetDeviceCredentialsRequest request, grpc::ServerCallContext context)
      {
        // This default produces no GetDeviceCredentialsResponse; a subclass has to override it to
        // serve the RPC.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.ApplyDeviceCredentialsToSiteResponse> ApplyDeviceCredentialsToSite(global::Draredor.ApplyDeviceCredentialsToSiteRequest request, grpc::ServerCallContext context)
      {
        // Under this default, ApplyDeviceCredentialsToSite ends with Unimplemented and an empty
        // detail.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.GetDeviceDriversResponse> GetDeviceDrivers(global::Draredor.GetDeviceDriversRequest request, grpc::ServerCallContext context)
      {
        // Under this default, GetDeviceDrivers ends at once with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.DoesDeviceHaveDriverResponse> DoesDeviceHaveDriver(global::Draredor.DoesDeviceHaveDriverRequest request, grpc::ServerCallContext context)
      {
        // Under this default the client receives an RpcException rather than any response, so a
        // caller must not read the Unimplemented status as a negative answer.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.GetSnapshotResponse> GetSnapshot(global::Draredor.GetSnapshotRequest request, grpc::ServerCallContext context)
      {
        // This default never produces a GetSnapshotResponse.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateDataSourceResponse> UpdateDataSource(global::Draredor.UpdateDataSourceRequest request, grpc::ServerCallContext context)
      {
        // The UpdateDataSource default ends the call at once with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateAccessPointResponse> UpdateAccessPoint(global::Draredor.UpdateAccessPointRequest request, grpc::ServerCallContext context)
      {
        // The UpdateAccessPoint default ends the call at once with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateAlarmInputResponse> UpdateAlarmInput(global::Draredor.UpdateAlarmInputRequest request, grpc::ServerCallContext context)
      {
        // The UpdateAlarmInput default ends the call at once with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateRelayOutputResponse> UpdateRelayOutput(global::Draredor.UpdateRelayOutputRequest request, grpc::ServerCallContext context)
      {
        // The UpdateRelayOutput default ends the call at once with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.TriggerRelayOutputResponse> TriggerRelayOutput(global::Draredor.TriggerRelayOutputRequest request, grpc::ServerCallContext context)
      {
        // Without an override, nothing runs on the server for TriggerRelayOutput beyond this
        // throw.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Config RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetConfig(global::Draredor.GetConfigRequest request, grpc::IServerStreamWriter<global::Draredor.ConfigSetting> responseStream, grpc::ServerCallContext context)
      {
        // A GetConfig override can watch context.CancellationToken and stop writing once the
        // client cancels or goes away.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task SetConfig(grpc::IAsyncStreamReader<global::Draredor.SetConfigRequest> requestStream, grpc::IServerStreamWriter<global::Draredor.SetConfigResponse> responseStream, grpc::ServerCallContext context)
      {
        // This default ends the duplex call without reading requestStream or writing
        // responseStream, so the client's next read from its response stream throws RpcException
        // with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Report RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task GetReportSchemas(global::Draredor.GetReportSchemasRequest request, grpc::IServerStreamWriter<global::Draredor.ReportSchema> responseStream, grpc::ServerCallContext context)
      {
        // Under this default, GetReportSchemas writes no ReportSchema before the call ends.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.GenerateReportResponse> GenerateReport(global::Draredor.GenerateReportRequest request, grpc::ServerCallContext context)
      {
        // This default produces no GenerateReportResponse; the client receives Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.AddReportTemplateResponse> AddReportTemplate(global::Draredor.AddReportTemplateRequest request, grpc::ServerCallContext context)
      {
        // The AddReportTemplate default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetReportTemplates(global::Draredor.GetReportTemplatesRequest request, grpc::IServerStreamWriter<global::Draredor.ReportTemplate> responseStream, grpc::ServerCallContext context)
      {
        // Under this default, GetReportTemplates writes no ReportTemplate before the call ends.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.RemoveReportTemplateResponse> RemoveReportTemplate(global::Draredor.RemoveReportTemplateRequest request, grpc::ServerCallContext context)
      {
        // The RemoveReportTemplate default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.UpdateReportTemplateResponse> UpdateReportTemplate(global::Draredor.UpdateReportTemplateRequest request, grpc::ServerCallContext context)
      {
        // The UpdateReportTemplate default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// File RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.AddFileResponse> AddFile(grpc::IAsyncStreamReader<global::Draredor.AddFileRequest> requestStream, grpc::ServerCallContext context)
      {
        // This default reads no AddFileRequest and returns no AddFileResponse. An override must
        // read requestStream until MoveNext returns false, which happens after the client
        // completes its side, before it can know that all parts have arrived.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetFile(global::Draredor.GetFileRequest request, grpc::IServerStreamWriter<global::Draredor.GetFileResponse> responseStream, grpc::ServerCallContext context)
      {
        // A GetFile override writes its GetFileResponse messages in order, one pending write at a
        // time.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task GetFileInfo(global::Draredor.GetFileInfoRequest request, grpc::IServerStreamWriter<global::Draredor.FileInfo> responseStream, grpc::ServerCallContext context)
      {
        // Under this default, GetFileInfo writes no FileInfo before the call ends.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.RemoveFileResponse> RemoveFile(global::Draredor.RemoveFileRequest request, grpc::ServerCallContext context)
      {
        // The RemoveFile default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Analytics RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.GetAnalyticRulesResponse> GetAnalyticRules(global::Draredor.GetAnalyticRulesRequest request, grpc::ServerCallContext context)
      {
        // The GetAnalyticRules default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.AnalyticRulesConfigResponse> SaveAnalyticRules(global::Draredor.AnalyticRulesConfigRequest request, grpc::ServerCallContext context)
      {
        // This handler is named after the RPC, SaveAnalyticRules, not after the
        // AnalyticRulesConfigRequest type it receives.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// PTZ RPCs
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Draredor.GetPtzPresetsResponse> GetPtzPresets(global::Draredor.GetPtzPresetsRequest request, grpc::ServerCallContext context)
      {
        // The GetPtzPresets default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.CreatePtzPresetResponse> CreatePtzPreset(global::Draredor.CreatePtzPresetRequest request, grpc::ServerCallContext context)
      {
        // The CreatePtzPreset default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      public virtual global::System.Threading.Tasks.Task<global::Draredor.TriggerPtzPresetResponse> TriggerPtzPreset(global::Draredor.TriggerPtzPresetRequest request, grpc::ServerCallContext context)
      {
        // The TriggerPtzPreset default ends with Unimplemented.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for DrareDorService</summary>
    public partial class DrareDorServiceClient : grpc::ClientBase<DrareDorServiceClient>
    {
      /// <summary>Creates a new client for DrareDorService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public DrareDorServiceClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for DrareDorService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public DrareDorServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected DrareDorServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected DrareDorServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Streaming RPCs
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Change> ChangeStream(global::Draredor.ChangeStreamRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This overload packs its three optional arguments into CallOptions and defers to the
        // options overload. Because that overload is also virtual, a test double that overrides
        // only it still intercepts calls made here. A null deadline sets no deadline, and the
        // default token never cancels.
        return ChangeStream(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Streaming RPCs
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Change> ChangeStream(global::Draredor.ChangeStreamRequest request, grpc::CallOptions options)
      {
        // Returns as soon as the call starts, before any Change arrives. The caller reads
        // ResponseStream with MoveNext and Current, and disposing the returned call cancels it if
        // the server is still writing. The null argument is the host, which leaves the target to
        // the channel.
        return CallInvoker.AsyncServerStreamingCall(__Method_ChangeStream, null, options, request);
      }
      /// <summary>
      /// Unary RPCs
      /// </summary>
      public virtual global::Draredor.LoginResponse Login(global::Draredor.LoginRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Login has four overloads: a blocking pair and an async pair, each with a convenience
        // form and a CallOptions form. All four use __Method_Login, so they send the same bytes
        // and differ only in how the caller waits.
        return Login(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Unary RPCs
      /// </summary>
      public virtual global::Draredor.LoginResponse Login(global::Draredor.LoginRequest request, grpc::CallOptions options)
      {
        // Blocks the calling thread until the LoginResponse arrives or the call fails. Any non-OK
        // status, including an expired deadline or Unimplemented from a server without an
        // override, is thrown as RpcException rather than returned.
        return CallInvoker.BlockingUnaryCall(__Method_Login, null, options, request);
      }
      /// <summary>
      /// Unary RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.LoginResponse> LoginAsync(global::Draredor.LoginRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Unlike Login, this returns at once with the call already started; the call does not wait
        // until it is awaited.
        return LoginAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Unary RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.LoginResponse> LoginAsync(global::Draredor.LoginRequest request, grpc::CallOptions options)
      {
        // The returned AsyncUnaryCall can be awaited directly or through ResponseAsync. It also
        // exposes response headers, final status and trailers, and disposing it before completion
        // cancels the call.
        return CallInvoker.AsyncUnaryCall(__Method_Login, null, options, request);
      }
      public virtual global::Draredor.LogoutResponse Logout(global::Draredor.LogoutRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Headers given here go out as request metadata with the call; passing null adds no extra
        // metadata.
        return Logout(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.LogoutResponse Logout(global::Draredor.LogoutRequest request, grpc::CallOptions options)
      {
        // An RpcException here means that no LogoutResponse was received. This overload alone
        // cannot tell whether the server acted on the request before the failure.
        return CallInvoker.BlockingUnaryCall(__Method_Logout, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.LogoutResponse> LogoutAsync(global::Draredor.LogoutRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return LogoutAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.LogoutResponse> LogoutAsync(global::Draredor.LogoutRequest request, grpc::CallOptions options)
      {
        // Cancelling the token held in options ends this call on the client with
        // StatusCode.Cancelled, and the server may or may not have handled the request by then.
        return CallInvoker.AsyncUnaryCall(__Method_Logout, null, options, request);
      }
      public virtual global::Draredor.LocalConfig GetLocalConfig(global::Draredor.GetLocalConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The result is LocalConfig itself, so the caller has no response wrapper to unpack.
        return GetLocalConfig(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.LocalConfig GetLocalConfig(global::Draredor.GetLocalConfigRequest request, grpc::CallOptions options)
      {
        // The LocalConfig marshaller parses the response before this method returns it.
        return CallInvoker.BlockingUnaryCall(__Method_GetLocalConfig, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.LocalConfig> GetLocalConfigAsync(global::Draredor.GetLocalConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetLocalConfigAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.LocalConfig> GetLocalConfigAsync(global::Draredor.GetLocalConfigRequest request, grpc::CallOptions options)
      {
        // Awaiting the returned call yields the LocalConfig, or throws RpcException for a non-OK
        // status.
        return CallInvoker.AsyncUnaryCall(__Method_GetLocalConfig, null, options, request);
      }
      /// <summary>
      /// Server configuration
      /// </summary>
      public virtual global::Draredor.UpdateLocalConfigResponse UpdateLocalConfig(global::Draredor.UpdateLocalConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Forwarding to the options overload means every UpdateLocalConfig call, whichever
        // overload is used, passes through one place where a subclass or test double can intercept
        // it.
        return UpdateLocalConfig(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Server configuration
      /// </summary>
      public virtual global::Draredor.UpdateLocalConfigResponse UpdateLocalConfig(global::Draredor.UpdateLocalConfigRequest request, grpc::CallOptions options)
      {
        // Blocks until an UpdateLocalConfigResponse has been parsed or the call fails, and the
        // calling thread does nothing else meanwhile.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateLocalConfig, null, options, request);
      }
      /// <summary>
      /// Server configuration
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateLocalConfigResponse> UpdateLocalConfigAsync(global::Draredor.UpdateLocalConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateLocalConfigAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Server configuration
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateLocalConfigResponse> UpdateLocalConfigAsync(global::Draredor.UpdateLocalConfigRequest request, grpc::CallOptions options)
      {
        // Starts UpdateLocalConfig without blocking. If the options carry a deadline, its expiry
        // ends the call with StatusCode.DeadlineExceeded.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateLocalConfig, null, options, request);
      }
      /// <summary>
      /// Site RPCs
      /// </summary>
      public virtual global::Draredor.AddSiteResponse AddSite(global::Draredor.AddSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The deadline is an absolute DateTime, not a duration, so a five-second limit is written
        // as DateTime.UtcNow.AddSeconds(5).
        return AddSite(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Site RPCs
      /// </summary>
      public virtual global::Draredor.AddSiteResponse AddSite(global::Draredor.AddSiteRequest request, grpc::CallOptions options)
      {
        // A failed AddSite throws RpcException from here. Its status code separates a server-side
        // error from a transport failure such as Unavailable.
        return CallInvoker.BlockingUnaryCall(__Method_AddSite, null, options, request);
      }
      /// <summary>
      /// Site RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddSiteResponse> AddSiteAsync(global::Draredor.AddSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddSiteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Site RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddSiteResponse> AddSiteAsync(global::Draredor.AddSiteRequest request, grpc::CallOptions options)
      {
        // Awaiting the returned call gives the AddSiteResponse, and awaiting ResponseHeadersAsync
        // first yields the server's initial metadata before the response.
        return CallInvoker.AsyncUnaryCall(__Method_AddSite, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Site> GetSites(global::Draredor.GetSitesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Returns a stream handle at once; no Site has been read yet when this returns.
        return GetSites(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Site> GetSites(global::Draredor.GetSitesRequest request, grpc::CallOptions options)
      {
        // To read, loop while await ResponseStream.MoveNext() returns true and take Current each
        // time. A false return means the server finished with OK, while a non-OK ending throws
        // RpcException from MoveNext.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetSites, null, options, request);
      }
      public virtual global::Draredor.MonitorSiteResponse MonitorSite(global::Draredor.MonitorSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Arguments left out here mean no headers, no deadline and no cancellation for this
        // MonitorSite call.
        return MonitorSite(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.MonitorSiteResponse MonitorSite(global::Draredor.MonitorSiteRequest request, grpc::CallOptions options)
      {
        // Blocking MonitorSite sends one request and receives one MonitorSiteResponse, and then
        // the call is over.
        return CallInvoker.BlockingUnaryCall(__Method_MonitorSite, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.MonitorSiteResponse> MonitorSiteAsync(global::Draredor.MonitorSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return MonitorSiteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.MonitorSiteResponse> MonitorSiteAsync(global::Draredor.MonitorSiteRequest request, grpc::CallOptions options)
      {
        // Several MonitorSiteAsync calls may be in flight at once on one client, and each is
        // independent of the others.
        return CallInvoker.AsyncUnaryCall(__Method_MonitorSite, null, options, request);
      }
      public virtual global::Draredor.RemoveSiteResponse RemoveSite(global::Draredor.RemoveSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Every optional argument left out here becomes its CallOptions default.
        return RemoveSite(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.RemoveSiteResponse RemoveSite(global::Draredor.RemoveSiteRequest request, grpc::CallOptions options)
      {
        // An RpcException thrown here carries the final Status and any trailers the server sent.
        return CallInvoker.BlockingUnaryCall(__Method_RemoveSite, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveSiteResponse> RemoveSiteAsync(global::Draredor.RemoveSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveSiteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveSiteResponse> RemoveSiteAsync(global::Draredor.RemoveSiteRequest request, grpc::CallOptions options)
      {
        // Two async calls started back to back have no ordering guarantee between them, so a call
        // that depends on this one should wait for it to finish.
        return CallInvoker.AsyncUnaryCall(__Method_RemoveSite, null, options, request);
      }
      public virtual global::Draredor.UpdateSiteResponse UpdateSite(global::Draredor.UpdateSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateSite(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateSiteResponse UpdateSite(global::Draredor.UpdateSiteRequest request, grpc::CallOptions options)
      {
        // The UpdateSiteResponse returned here has already been parsed from bytes by its
        // marshaller, and a parse failure ends the call with an error instead.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateSite, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateSiteResponse> UpdateSiteAsync(global::Draredor.UpdateSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateSiteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateSiteResponse> UpdateSiteAsync(global::Draredor.UpdateSiteRequest request, grpc::CallOptions options)
      {
        // Disposing the returned call before it completes cancels the UpdateSite call.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateSite, null, options, request);
      }
      public virtual global::Draredor.AddMdResponse AddMd(global::Draredor.AddMdRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddMd(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.AddMdResponse AddMd(global::Draredor.AddMdRequest request, grpc::CallOptions options)
      {
        // Returns only after the whole AddMdResponse has arrived.
        return CallInvoker.BlockingUnaryCall(__Method_AddMd, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddMdResponse> AddMdAsync(global::Draredor.AddMdRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddMdAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddMdResponse> AddMdAsync(global::Draredor.AddMdRequest request, grpc::CallOptions options)
      {
        // GetStatus and GetTrailers on the returned call are available only after the call has
        // finished.
        return CallInvoker.AsyncUnaryCall(__Method_AddMd, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Md> GetMds(global::Draredor.GetMdsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The cancellation token also stops a long read of the stream, ending it with
        // StatusCode.Cancelled.
        return GetMds(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Md> GetMds(global::Draredor.GetMdsRequest request, grpc::CallOptions options)
      {
        // Md messages are read from ResponseStream in the order the server wrote them.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetMds, null, options, request);
      }
      public virtual global::Draredor.RemoveMdResponse RemoveMd(global::Draredor.RemoveMdRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveMd(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.RemoveMdResponse RemoveMd(global::Draredor.RemoveMdRequest request, grpc::CallOptions options)
      {
        // The null passed before options is the host argument, so the channel's own target is
        // used.
        return CallInvoker.BlockingUnaryCall(__Method_RemoveMd, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveMdResponse> RemoveMdAsync(global::Draredor.RemoveMdRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveMdAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveMdResponse> RemoveMdAsync(global::Draredor.RemoveMdRequest request, grpc::CallOptions options)
      {
        // The caller can either await ResponseAsync or await the returned call itself to get the
        // RemoveMdResponse.
        return CallInvoker.AsyncUnaryCall(__Method_RemoveMd, null, options, request);
      }
      public virtual global::Draredor.UpdateMdResponse UpdateMd(global::Draredor.UpdateMdRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateMd(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateMdResponse UpdateMd(global::Draredor.UpdateMdRequest request, grpc::CallOptions options)
      {
        // This overload does no retry of its own, so a failed call is reported once, as an
        // RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateMd, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateMdResponse> UpdateMdAsync(global::Draredor.UpdateMdRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateMdAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateMdResponse> UpdateMdAsync(global::Draredor.UpdateMdRequest request, grpc::CallOptions options)
      {
        // The returned call's ResponseAsync task faults with RpcException when the status is not
        // OK.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateMd, null, options, request);
      }
      /// <summary>
      /// Device RPCs
      /// </summary>
      public virtual global::Draredor.AddDeviceResponse AddDevice(global::Draredor.AddDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // AddDevice and AddGenericDevice both return AddDeviceResponse, so their callers can share
        // code for handling the result.
        return AddDevice(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Device RPCs
      /// </summary>
      public virtual global::Draredor.AddDeviceResponse AddDevice(global::Draredor.AddDeviceRequest request, grpc::CallOptions options)
      {
        // The calling thread waits for the server's reply or the deadline, whichever comes first.
        return CallInvoker.BlockingUnaryCall(__Method_AddDevice, null, options, request);
      }
      /// <summary>
      /// Device RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddDeviceResponse> AddDeviceAsync(global::Draredor.AddDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddDeviceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Device RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddDeviceResponse> AddDeviceAsync(global::Draredor.AddDeviceRequest request, grpc::CallOptions options)
      {
        // This async form goes through the same __Method_AddDevice descriptor as the blocking form
        // and sends the same bytes.
        return CallInvoker.AsyncUnaryCall(__Method_AddDevice, null, options, request);
      }
      public virtual global::Draredor.AddDeviceResponse AddGenericDevice(global::Draredor.AddGenericDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This overload takes AddGenericDeviceRequest, not AddDeviceRequest, so the compiler keeps
        // the two add paths from being mixed up.
        return AddGenericDevice(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.AddDeviceResponse AddGenericDevice(global::Draredor.AddGenericDeviceRequest request, grpc::CallOptions options)
      {
        // The reply is parsed by the AddDeviceResponse marshaller that AddDevice also uses.
        return CallInvoker.BlockingUnaryCall(__Method_AddGenericDevice, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddDeviceResponse> AddGenericDeviceAsync(global::Draredor.AddGenericDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddGenericDeviceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddDeviceResponse> AddGenericDeviceAsync(global::Draredor.AddGenericDeviceRequest request, grpc::CallOptions options)
      {
        // The call travels under the path "/draredor.DrareDorService/AddGenericDevice", separate
        // from AddDevice.
        return CallInvoker.AsyncUnaryCall(__Method_AddGenericDevice, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Device> Discover(global::Draredor.DiscoverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // With no deadline, the stream stays open until the server ends it or the token cancels
        // it.
        return Discover(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Device> Discover(global::Draredor.DiscoverRequest request, grpc::CallOptions options)
      {
        // The caller owns the returned call and should dispose it; disposing cancels the stream if
        // Device messages are still coming.
        return CallInvoker.AsyncServerStreamingCall(__Method_Discover, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Device> GetDevices(global::Draredor.GetDevicesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // GetDevices has the same element type as Discover but is a separate RPC with its own
        // server handler.
        return GetDevices(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.Device> GetDevices(global::Draredor.GetDevicesRequest request, grpc::CallOptions options)
      {
        // A stream that ends with no Device is a successful, empty result: MoveNext returns false
        // on the first try.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetDevices, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.SearchProtocol> GetSearchProtocols(global::Draredor.GetSearchProtocolsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The optional arguments end up in the CallOptions used by the streaming call below.
        return GetSearchProtocols(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.SearchProtocol> GetSearchProtocols(global::Draredor.GetSearchProtocolsRequest request, grpc::CallOptions options)
      {
        // Each SearchProtocol is available through ResponseStream.Current after a MoveNext call
        // that returned true.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetSearchProtocols, null, options, request);
      }
      public virtual global::Draredor.RemoveDeviceResponse RemoveDevice(global::Draredor.RemoveDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveDevice(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.RemoveDeviceResponse RemoveDevice(global::Draredor.RemoveDeviceRequest request, grpc::CallOptions options)
      {
        // A DeadlineExceeded status thrown here does not show whether the server acted on the
        // request before time ran out.
        return CallInvoker.BlockingUnaryCall(__Method_RemoveDevice, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveDeviceResponse> RemoveDeviceAsync(global::Draredor.RemoveDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveDeviceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveDeviceResponse> RemoveDeviceAsync(global::Draredor.RemoveDeviceRequest request, grpc::CallOptions options)
      {
        // The same Unimplemented, deadline and cancellation outcomes apply as for the blocking
        // form, but they surface when the call is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_RemoveDevice, null, options, request);
      }
      public virtual global::Draredor.UpdateDeviceResponse UpdateDevice(global::Draredor.UpdateDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateDevice(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateDeviceResponse UpdateDevice(global::Draredor.UpdateDeviceRequest request, grpc::CallOptions options)
      {
        // The UpdateDeviceRequest is sent as given; this class makes no client-side checks on it.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateDevice, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateDeviceResponse> UpdateDeviceAsync(global::Draredor.UpdateDeviceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateDeviceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateDeviceResponse> UpdateDeviceAsync(global::Draredor.UpdateDeviceRequest request, grpc::CallOptions options)
      {
        // Besides headers, deadline and token, the CallOptions may carry call credentials and
        // write options, and all of them pass straight through to the invoker.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateDevice, null, options, request);
      }
      public virtual global::Draredor.GetDeviceCredentialsResponse GetDeviceCredentials(global::Draredor.GetDeviceCredentialsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDeviceCredentials(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.GetDeviceCredentialsResponse GetDeviceCredentials(global::Draredor.GetDeviceCredentialsRequest request, grpc::CallOptions options)
      {
        // The response arrives as a single message over whatever transport the channel was built
        // with; this class neither chooses nor checks that transport.
        return CallInvoker.BlockingUnaryCall(__Method_GetDeviceCredentials, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetDeviceCredentialsResponse> GetDeviceCredentialsAsync(global::Draredor.GetDeviceCredentialsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDeviceCredentialsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetDeviceCredentialsResponse> GetDeviceCredentialsAsync(global::Draredor.GetDeviceCredentialsRequest request, grpc::CallOptions options)
      {
        // The returned call gives access to the response, the response headers, the status and the
        // trailers.
        return CallInvoker.AsyncUnaryCall(__Method_GetDeviceCredentials, null, options, request);
      }
      public virtual global::Draredor.ApplyDeviceCredentialsToSiteResponse ApplyDeviceCredentialsToSite(global::Draredor.ApplyDeviceCredentialsToSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ApplyDeviceCredentialsToSite(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.ApplyDeviceCredentialsToSiteResponse ApplyDeviceCredentialsToSite(global::Draredor.ApplyDeviceCredentialsToSiteRequest request, grpc::CallOptions options)
      {
        // Sends one request and receives one response; both types belong to this RPC alone.
        return CallInvoker.BlockingUnaryCall(__Method_ApplyDeviceCredentialsToSite, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.ApplyDeviceCredentialsToSiteResponse> ApplyDeviceCredentialsToSiteAsync(global::Draredor.ApplyDeviceCredentialsToSiteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ApplyDeviceCredentialsToSiteAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.ApplyDeviceCredentialsToSiteResponse> ApplyDeviceCredentialsToSiteAsync(global::Draredor.ApplyDeviceCredentialsToSiteRequest request, grpc::CallOptions options)
      {
        // Cancelling the token after the server has replied has no effect, because the call has
        // already completed.
        return CallInvoker.AsyncUnaryCall(__Method_ApplyDeviceCredentialsToSite, null, options, request);
      }
      public virtual global::Draredor.GetDeviceDriversResponse GetDeviceDrivers(global::Draredor.GetDeviceDriversRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDeviceDrivers(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.GetDeviceDriversResponse GetDeviceDrivers(global::Draredor.GetDeviceDriversRequest request, grpc::CallOptions options)
      {
        // Unlike GetDevices, the full result arrives in one GetDeviceDriversResponse.
        return CallInvoker.BlockingUnaryCall(__Method_GetDeviceDrivers, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetDeviceDriversResponse> GetDeviceDriversAsync(global::Draredor.GetDeviceDriversRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetDeviceDriversAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetDeviceDriversResponse> GetDeviceDriversAsync(global::Draredor.GetDeviceDriversRequest request, grpc::CallOptions options)
      {
        // A response larger than the channel's maximum receive message size fails the call rather
        // than arriving in parts.
        return CallInvoker.AsyncUnaryCall(__Method_GetDeviceDrivers, null, options, request);
      }
      public virtual global::Draredor.DoesDeviceHaveDriverResponse DoesDeviceHaveDriver(global::Draredor.DoesDeviceHaveDriverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DoesDeviceHaveDriver(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.DoesDeviceHaveDriverResponse DoesDeviceHaveDriver(global::Draredor.DoesDeviceHaveDriverRequest request, grpc::CallOptions options)
      {
        // A server without an override throws Unimplemented here instead of giving an answer.
        return CallInvoker.BlockingUnaryCall(__Method_DoesDeviceHaveDriver, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.DoesDeviceHaveDriverResponse> DoesDeviceHaveDriverAsync(global::Draredor.DoesDeviceHaveDriverRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DoesDeviceHaveDriverAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.DoesDeviceHaveDriverResponse> DoesDeviceHaveDriverAsync(global::Draredor.DoesDeviceHaveDriverRequest request, grpc::CallOptions options)
      {
        // When a response arrives, the status is OK, so the answer has to be read from the fields
        // of DoesDeviceHaveDriverResponse.
        return CallInvoker.AsyncUnaryCall(__Method_DoesDeviceHaveDriver, null, options, request);
      }
      public virtual global::Draredor.GetSnapshotResponse GetSnapshot(global::Draredor.GetSnapshotRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // A deadline given here bounds the wait for the whole single-message response.
        return GetSnapshot(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.GetSnapshotResponse GetSnapshot(global::Draredor.GetSnapshotRequest request, grpc::CallOptions options)
      {
        // The calling thread waits until the full response has arrived and been parsed.
        return CallInvoker.BlockingUnaryCall(__Method_GetSnapshot, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetSnapshotResponse> GetSnapshotAsync(global::Draredor.GetSnapshotRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetSnapshotAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetSnapshotResponse> GetSnapshotAsync(global::Draredor.GetSnapshotRequest request, grpc::CallOptions options)
      {
        // The response is available only once it is complete, since unary calls deliver no partial
        // data.
        return CallInvoker.AsyncUnaryCall(__Method_GetSnapshot, null, options, request);
      }
      public virtual global::Draredor.UpdateDataSourceResponse UpdateDataSource(global::Draredor.UpdateDataSourceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateDataSource(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateDataSourceResponse UpdateDataSource(global::Draredor.UpdateDataSourceRequest request, grpc::CallOptions options)
      {
        // Returns an UpdateDataSourceResponse, or throws RpcException carrying the final status.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateDataSource, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateDataSourceResponse> UpdateDataSourceAsync(global::Draredor.UpdateDataSourceRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateDataSourceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateDataSourceResponse> UpdateDataSourceAsync(global::Draredor.UpdateDataSourceRequest request, grpc::CallOptions options)
      {
        // The deadline in options is an absolute time, so it counts from when it was computed, not
        // from when the returned call is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateDataSource, null, options, request);
      }
      public virtual global::Draredor.UpdateAccessPointResponse UpdateAccessPoint(global::Draredor.UpdateAccessPointRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateAccessPoint(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateAccessPointResponse UpdateAccessPoint(global::Draredor.UpdateAccessPointRequest request, grpc::CallOptions options)
      {
        // Returns once the server handler's Task has produced its response.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateAccessPoint, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateAccessPointResponse> UpdateAccessPointAsync(global::Draredor.UpdateAccessPointRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateAccessPointAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateAccessPointResponse> UpdateAccessPointAsync(global::Draredor.UpdateAccessPointRequest request, grpc::CallOptions options)
      {
        // If the call fails, the exception stays inside ResponseAsync until someone observes it,
        // so callers should await the returned call.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateAccessPoint, null, options, request);
      }
      public virtual global::Draredor.UpdateAlarmInputResponse UpdateAlarmInput(global::Draredor.UpdateAlarmInputRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateAlarmInput(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateAlarmInputResponse UpdateAlarmInput(global::Draredor.UpdateAlarmInputRequest request, grpc::CallOptions options)
      {
        // Request metadata given in options.Headers is sent before the request message.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateAlarmInput, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateAlarmInputResponse> UpdateAlarmInputAsync(global::Draredor.UpdateAlarmInputRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateAlarmInputAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateAlarmInputResponse> UpdateAlarmInputAsync(global::Draredor.UpdateAlarmInputRequest request, grpc::CallOptions options)
      {
        // Any failure, including Unimplemented, is thrown when the returned call is awaited, not
        // by this method.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateAlarmInput, null, options, request);
      }
      public virtual global::Draredor.UpdateRelayOutputResponse UpdateRelayOutput(global::Draredor.UpdateRelayOutputRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateRelayOutput(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateRelayOutputResponse UpdateRelayOutput(global::Draredor.UpdateRelayOutputRequest request, grpc::CallOptions options)
      {
        // Waits for an UpdateRelayOutputResponse or throws RpcException with the final status.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateRelayOutput, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateRelayOutputResponse> UpdateRelayOutputAsync(global::Draredor.UpdateRelayOutputRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateRelayOutputAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateRelayOutputResponse> UpdateRelayOutputAsync(global::Draredor.UpdateRelayOutputRequest request, grpc::CallOptions options)
      {
        // Two of these calls started together on one client are independent, and the server may
        // handle them in either order.
        return CallInvoker.AsyncUnaryCall(__Method_UpdateRelayOutput, null, options, request);
      }
      public virtual global::Draredor.TriggerRelayOutputResponse TriggerRelayOutput(global::Draredor.TriggerRelayOutputRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // These overloads add no retry of their own, so whether to trigger again after an error is
        // up to the caller.
        return TriggerRelayOutput(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.TriggerRelayOutputResponse TriggerRelayOutput(global::Draredor.TriggerRelayOutputRequest request, grpc::CallOptions options)
      {
        // A returned response means the server handler completed, not merely that the request was
        // sent.
        return CallInvoker.BlockingUnaryCall(__Method_TriggerRelayOutput, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.TriggerRelayOutputResponse> TriggerRelayOutputAsync(global::Draredor.TriggerRelayOutputRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return TriggerRelayOutputAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.TriggerRelayOutputResponse> TriggerRelayOutputAsync(global::Draredor.TriggerRelayOutputRequest request, grpc::CallOptions options)
      {
        // The returned call should be awaited or disposed so that its resources are released.
        return CallInvoker.AsyncUnaryCall(__Method_TriggerRelayOutput, null, options, request);
      }
      /// <summary>
      /// Config RPCs
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.ConfigSetting> GetConfig(global::Draredor.GetConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The token cancels the whole stream, not a single read.
        return GetConfig(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Config RPCs
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.ConfigSetting> GetConfig(global::Draredor.GetConfigRequest request, grpc::CallOptions options)
      {
        // ConfigSetting messages arrive through ResponseStream in the order the server wrote them,
        // and a non-OK ending throws from MoveNext.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetConfig, null, options, request);
      }
      public virtual grpc::AsyncDuplexStreamingCall<global::Draredor.SetConfigRequest, global::Draredor.SetConfigResponse> SetConfig(grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This overload has no request parameter, because a duplex call sends its requests only
        // through the returned RequestStream.
        return SetConfig(new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncDuplexStreamingCall<global::Draredor.SetConfigRequest, global::Draredor.SetConfigResponse> SetConfig(grpc::CallOptions options)
      {
        // The caller writes each SetConfigRequest with RequestStream.WriteAsync, awaiting each
        // write before the next because only one write may be pending. It calls
        // RequestStream.CompleteAsync when done and reads SetConfigResponse messages from
        // ResponseStream, possibly while still writing. If CompleteAsync is never called, the
        // server keeps waiting for more requests.
        return CallInvoker.AsyncDuplexStreamingCall(__Method_SetConfig, null, options);
      }
      /// <summary>
      /// Report RPCs
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.ReportSchema> GetReportSchemas(global::Draredor.GetReportSchemasRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Without a deadline, reading this stream can wait for as long as the server keeps it
        // open.
        return GetReportSchemas(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Report RPCs
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.ReportSchema> GetReportSchemas(global::Draredor.GetReportSchemasRequest request, grpc::CallOptions options)
      {
        // ReportSchema messages are read from the returned call's ResponseStream until MoveNext
        // returns false.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetReportSchemas, null, options, request);
      }
      public virtual global::Draredor.GenerateReportResponse GenerateReport(global::Draredor.GenerateReportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateReport(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.GenerateReportResponse GenerateReport(global::Draredor.GenerateReportRequest request, grpc::CallOptions options)
      {
        // The thread waits until the server has produced the entire GenerateReportResponse. Only a
        // deadline, or a token cancelled from elsewhere, bounds that wait.
        return CallInvoker.BlockingUnaryCall(__Method_GenerateReport, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GenerateReportResponse> GenerateReportAsync(global::Draredor.GenerateReportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GenerateReportAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.GenerateReportResponse> GenerateReportAsync(global::Draredor.GenerateReportRequest request, grpc::CallOptions options)
      {
        // The caller can continue working while the server builds the report; the response arrives
        // whole when the call completes.
        return CallInvoker.AsyncUnaryCall(__Method_GenerateReport, null, options, request);
      }
      public virtual global::Draredor.AddReportTemplateResponse AddReportTemplate(global::Draredor.AddReportTemplateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddReportTemplate(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.AddReportTemplateResponse AddReportTemplate(global::Draredor.AddReportTemplateRequest request, grpc::CallOptions options)
      {
        // The AddReportTemplateResponse is returned only when the status is OK; any other status
        // is thrown.
        return CallInvoker.BlockingUnaryCall(__Method_AddReportTemplate, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddReportTemplateResponse> AddReportTemplateAsync(global::Draredor.AddReportTemplateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return AddReportTemplateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AddReportTemplateResponse> AddReportTemplateAsync(global::Draredor.AddReportTemplateRequest request, grpc::CallOptions options)
      {
        // An error from the call is raised when the returned call is awaited, not here.
        return CallInvoker.AsyncUnaryCall(__Method_AddReportTemplate, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.ReportTemplate> GetReportTemplates(global::Draredor.GetReportTemplatesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The optional arguments here apply to the whole stream of templates.
        return GetReportTemplates(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.ReportTemplate> GetReportTemplates(global::Draredor.GetReportTemplatesRequest request, grpc::CallOptions options)
      {
        // Each ReportTemplate can be handled as soon as its MoveNext completes, before later
        // templates arrive.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetReportTemplates, null, options, request);
      }
      public virtual global::Draredor.RemoveReportTemplateResponse RemoveReportTemplate(global::Draredor.RemoveReportTemplateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveReportTemplate(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.RemoveReportTemplateResponse RemoveReportTemplate(global::Draredor.RemoveReportTemplateRequest request, grpc::CallOptions options)
      {
        // Calling this on a thread that must stay responsive stalls that thread for the whole
        // round trip; the async form avoids this.
        return CallInvoker.BlockingUnaryCall(__Method_RemoveReportTemplate, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveReportTemplateResponse> RemoveReportTemplateAsync(global::Draredor.RemoveReportTemplateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveReportTemplateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveReportTemplateResponse> RemoveReportTemplateAsync(global::Draredor.RemoveReportTemplateRequest request, grpc::CallOptions options)
      {
        // The call runs in the background from the moment this method returns.
        return CallInvoker.AsyncUnaryCall(__Method_RemoveReportTemplate, null, options, request);
      }
      public virtual global::Draredor.UpdateReportTemplateResponse UpdateReportTemplate(global::Draredor.UpdateReportTemplateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateReportTemplate(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.UpdateReportTemplateResponse UpdateReportTemplate(global::Draredor.UpdateReportTemplateRequest request, grpc::CallOptions options)
      {
        // A null options.Deadline lets this call wait for the server indefinitely.
        return CallInvoker.BlockingUnaryCall(__Method_UpdateReportTemplate, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateReportTemplateResponse> UpdateReportTemplateAsync(global::Draredor.UpdateReportTemplateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UpdateReportTemplateAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.UpdateReportTemplateResponse> UpdateReportTemplateAsync(global::Draredor.UpdateReportTemplateRequest request, grpc::CallOptions options)
      {
        // The request goes out under the path "/draredor.DrareDorService/UpdateReportTemplate".
        return CallInvoker.AsyncUnaryCall(__Method_UpdateReportTemplate, null, options, request);
      }
      /// <summary>
      /// File RPCs
      /// </summary>
      public virtual grpc::AsyncClientStreamingCall<global::Draredor.AddFileRequest, global::Draredor.AddFileResponse> AddFile(grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Like SetConfig, this overload takes no request, since every AddFileRequest is written to
        // the returned call's RequestStream.
        return AddFile(new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// File RPCs
      /// </summary>
      public virtual grpc::AsyncClientStreamingCall<global::Draredor.AddFileRequest, global::Draredor.AddFileResponse> AddFile(grpc::CallOptions options)
      {
        // The caller writes AddFileRequest messages one at a time, awaiting each WriteAsync, then
        // calls RequestStream.CompleteAsync and awaits ResponseAsync for the single
        // AddFileResponse. The server cannot finish reading until CompleteAsync is called, so
        // skipping that call leaves the RPC waiting until its deadline or cancellation.
        return CallInvoker.AsyncClientStreamingCall(__Method_AddFile, null, options);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.GetFileResponse> GetFile(global::Draredor.GetFileRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The deadline covers the whole stream, so a long transfer needs a deadline set far enough
        // ahead.
        return GetFile(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.GetFileResponse> GetFile(global::Draredor.GetFileRequest request, grpc::CallOptions options)
      {
        // GetFileResponse messages arrive in the order the server wrote them, and disposing the
        // call early cancels the rest of the stream.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetFile, null, options, request);
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.FileInfo> GetFileInfo(global::Draredor.GetFileInfoRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Cancelling this token stops the stream partway, and the next MoveNext throws with
        // StatusCode.Cancelled.
        return GetFileInfo(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::Draredor.FileInfo> GetFileInfo(global::Draredor.GetFileInfoRequest request, grpc::CallOptions options)
      {
        // The caller must keep reading until MoveNext returns false to receive every FileInfo.
        return CallInvoker.AsyncServerStreamingCall(__Method_GetFileInfo, null, options, request);
      }
      public virtual global::Draredor.RemoveFileResponse RemoveFile(global::Draredor.RemoveFileRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveFile(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.RemoveFileResponse RemoveFile(global::Draredor.RemoveFileRequest request, grpc::CallOptions options)
      {
        // RemoveFile is the only file RPC with a blocking form, because the other three stream.
        return CallInvoker.BlockingUnaryCall(__Method_RemoveFile, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveFileResponse> RemoveFileAsync(global::Draredor.RemoveFileRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RemoveFileAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.RemoveFileResponse> RemoveFileAsync(global::Draredor.RemoveFileRequest request, grpc::CallOptions options)
      {
        // When awaited, this yields the RemoveFileResponse or throws RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_RemoveFile, null, options, request);
      }
      /// <summary>
      /// Analytics RPCs
      /// </summary>
      public virtual global::Draredor.GetAnalyticRulesResponse GetAnalyticRules(global::Draredor.GetAnalyticRulesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The analytics RPCs are a get and save pair, and both are unary.
        return GetAnalyticRules(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Analytics RPCs
      /// </summary>
      public virtual global::Draredor.GetAnalyticRulesResponse GetAnalyticRules(global::Draredor.GetAnalyticRulesRequest request, grpc::CallOptions options)
      {
        // The whole GetAnalyticRulesResponse arrives in one message.
        return CallInvoker.BlockingUnaryCall(__Method_GetAnalyticRules, null, options, request);
      }
      /// <summary>
      /// Analytics RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetAnalyticRulesResponse> GetAnalyticRulesAsync(global::Draredor.GetAnalyticRulesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetAnalyticRulesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Analytics RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetAnalyticRulesResponse> GetAnalyticRulesAsync(global::Draredor.GetAnalyticRulesRequest request, grpc::CallOptions options)
      {
        // The response headers can be awaited separately, through ResponseHeadersAsync, before the
        // response itself.
        return CallInvoker.AsyncUnaryCall(__Method_GetAnalyticRules, null, options, request);
      }
      public virtual global::Draredor.AnalyticRulesConfigResponse SaveAnalyticRules(global::Draredor.AnalyticRulesConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Callers build an AnalyticRulesConfigRequest for this method; the request type carries no
        // SaveAnalyticRules name.
        return SaveAnalyticRules(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.AnalyticRulesConfigResponse SaveAnalyticRules(global::Draredor.AnalyticRulesConfigRequest request, grpc::CallOptions options)
      {
        // Returns the AnalyticRulesConfigResponse on OK, or throws RpcException for any other
        // status.
        return CallInvoker.BlockingUnaryCall(__Method_SaveAnalyticRules, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AnalyticRulesConfigResponse> SaveAnalyticRulesAsync(global::Draredor.AnalyticRulesConfigRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SaveAnalyticRulesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.AnalyticRulesConfigResponse> SaveAnalyticRulesAsync(global::Draredor.AnalyticRulesConfigRequest request, grpc::CallOptions options)
      {
        // Two saves started without awaiting the first may be handled by the server in either
        // order.
        return CallInvoker.AsyncUnaryCall(__Method_SaveAnalyticRules, null, options, request);
      }
      /// <summary>
      /// PTZ RPCs
      /// </summary>
      public virtual global::Draredor.GetPtzPresetsResponse GetPtzPresets(global::Draredor.GetPtzPresetsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This call returns the parsed response, not a stream.
        return GetPtzPresets(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// PTZ RPCs
      /// </summary>
      public virtual global::Draredor.GetPtzPresetsResponse GetPtzPresets(global::Draredor.GetPtzPresetsRequest request, grpc::CallOptions options)
      {
        // All results come back in one GetPtzPresetsResponse.
        return CallInvoker.BlockingUnaryCall(__Method_GetPtzPresets, null, options, request);
      }
      /// <summary>
      /// PTZ RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetPtzPresetsResponse> GetPtzPresetsAsync(global::Draredor.GetPtzPresetsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetPtzPresetsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// PTZ RPCs
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Draredor.GetPtzPresetsResponse> GetPtzPresetsAsync(global::Draredor.GetPtzPresetsRequest request, grpc::CallOptions options)
      {
        // If the token in options is already cancelled, the call ends with StatusCode.Cancelled.
        return CallInvoker.AsyncUnaryCall(__Method_GetPtzPresets, null, options, request);
      }
      public virtual global::Draredor.CreatePtzPresetResponse CreatePtzPreset(global::Draredor.CreatePtzPresetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CreatePtzPreset(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.CreatePtzPresetResponse CreatePtzPreset(global::Draredor.CreatePtzPresetRequest request, grpc::CallOptions options)
      {
        // The response comes back only after the server handler's Task completes.
        return CallInvoker.BlockingUnaryCall(__Method_CreatePtzPreset, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.CreatePtzPresetResponse> CreatePtzPresetAsync(global::Draredor.CreatePtzPresetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CreatePtzPresetAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.CreatePtzPresetResponse> CreatePtzPresetAsync(global::Draredor.CreatePtzPresetRequest request, grpc::CallOptions options)
      {
        // Disposing the call before it completes cancels it, though the server may already have
        // acted on the request.
        return CallInvoker.AsyncUnaryCall(__Method_CreatePtzPreset, null, options, request);
      }
      public virtual global::Draredor.TriggerPtzPresetResponse TriggerPtzPreset(global::Draredor.TriggerPtzPresetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return TriggerPtzPreset(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Draredor.TriggerPtzPresetResponse TriggerPtzPreset(global::Draredor.TriggerPtzPresetRequest request, grpc::CallOptions options)
      {
        // A returned response means the server's handler has completed.
        return CallInvoker.BlockingUnaryCall(__Method_TriggerPtzPreset, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.TriggerPtzPresetResponse> TriggerPtzPresetAsync(global::Draredor.TriggerPtzPresetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return TriggerPtzPresetAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Draredor.TriggerPtzPresetResponse> TriggerPtzPresetAsync(global::Draredor.TriggerPtzPresetRequest request, grpc::CallOptions options)
      {
        // This async form uses the same descriptor as the blocking TriggerPtzPreset above.
        return CallInvoker.AsyncUnaryCall(__Method_TriggerPtzPreset, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override DrareDorServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase calls this when it needs a copy of this client with changed configuration,
        // for example from WithHost. A subclass of this client should override it too; otherwise
        // those copies become plain DrareDorServiceClient instances.
        return new DrareDorServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(DrareDorServiceBase serviceImpl)
    {
      // Builds a definition that maps each of the 48 full method paths to a handler bound to
      // serviceImpl. That one instance serves every call, and calls may run on it concurrently, so
      // any state its handlers share needs its own synchronization. The compiler picks the
      // AddMethod overload from each handler's signature, which must fit the descriptor's types,
      // and a null serviceImpl fails when the first delegate is formed. An RPC left out of this
      // chain answers Unimplemented even if the subclass overrides its handler.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_ChangeStream, serviceImpl.ChangeStream)
          .AddMethod(__Method_Login, serviceImpl.Login)
          .AddMethod(__Method_Logout, serviceImpl.Logout)
          .AddMethod(__Method_GetLocalConfig, serviceImpl.GetLocalConfig)
          .AddMethod(__Method_UpdateLocalConfig, serviceImpl.UpdateLocalConfig)
          .AddMethod(__Method_AddSite, serviceImpl.AddSite)
          .AddMethod(__Method_GetSites, serviceImpl.GetSites)
          .AddMethod(__Method_MonitorSite, serviceImpl.MonitorSite)
          .AddMethod(__Method_RemoveSite, serviceImpl.RemoveSite)
          .AddMethod(__Method_UpdateSite, serviceImpl.UpdateSite)
          .AddMethod(__Method_AddMd, serviceImpl.AddMd)
          .AddMethod(__Method_GetMds, serviceImpl.GetMds)
          .AddMethod(__Method_RemoveMd, serviceImpl.RemoveMd)
          .AddMethod(__Method_UpdateMd, serviceImpl.UpdateMd)
          .AddMethod(__Method_AddDevice, serviceImpl.AddDevice)
          .AddMethod(__Method_AddGenericDevice, serviceImpl.AddGenericDevice)
          .AddMethod(__Method_Discover, serviceImpl.Discover)
          .AddMethod(__Method_GetDevices, serviceImpl.GetDevices)
          .AddMethod(__Method_GetSearchProtocols, serviceImpl.GetSearchProtocols)
          .AddMethod(__Method_RemoveDevice, serviceImpl.RemoveDevice)
          .AddMethod(__Method_UpdateDevice, serviceImpl.UpdateDevice)
          .AddMethod(__Method_GetDeviceCredentials, serviceImpl.GetDeviceCredentials)
          .AddMethod(__Method_ApplyDeviceCredentialsToSite, serviceImpl.ApplyDeviceCredentialsToSite)
          .AddMethod(__Method_GetDeviceDrivers, serviceImpl.GetDeviceDrivers)
          .AddMethod(__Method_DoesDeviceHaveDriver, serviceImpl.DoesDeviceHaveDriver)
          .AddMethod(__Method_GetSnapshot, serviceImpl.GetSnapshot)
          .AddMethod(__Method_UpdateDataSource, serviceImpl.UpdateDataSource)
          .AddMethod(__Method_UpdateAccessPoint, serviceImpl.UpdateAccessPoint)
          .AddMethod(__Method_UpdateAlarmInput, serviceImpl.UpdateAlarmInput)
          .AddMethod(__Method_UpdateRelayOutput, serviceImpl.UpdateRelayOutput)
          .AddMethod(__Method_TriggerRelayOutput, serviceImpl.TriggerRelayOutput)
          .AddMethod(__Method_GetConfig, serviceImpl.GetConfig)
          .AddMethod(__Method_SetConfig, serviceImpl.SetConfig)
          .AddMethod(__Method_GetReportSchemas, serviceImpl.GetReportSchemas)
          .AddMethod(__Method_GenerateReport, serviceImpl.GenerateReport)
          .AddMethod(__Method_AddReportTemplate, serviceImpl.AddReportTemplate)
          .AddMethod(__Method_GetReportTemplates, serviceImpl.GetReportTemplates)
          .AddMethod(__Method_RemoveReportTemplate, serviceImpl.RemoveReportTemplate)
          .AddMethod(__Method_UpdateReportTemplate, serviceImpl.UpdateReportTemplate)
          .AddMethod(__Method_AddFile, serviceImpl.AddFile)
          .AddMethod(__Method_GetFile, serviceImpl.GetFile)
          .AddMethod(__Method_GetFileInfo, serviceImpl.GetFileInfo)
          .AddMethod(__Method_RemoveFile, serviceImpl.RemoveFile)
          .AddMethod(__Method_GetAnalyticRules, serviceImpl.GetAnalyticRules)
          .AddMethod(__Method_SaveAnalyticRules, serviceImpl.SaveAnalyticRules)
          .AddMethod(__Method_GetPtzPresets, serviceImpl.GetPtzPresets)
          .AddMethod(__Method_CreatePtzPreset, serviceImpl.CreatePtzPreset)
          .AddMethod(__Method_TriggerPtzPreset, serviceImpl.TriggerPtzPreset).Build();
    }

  }
}
#endregion
