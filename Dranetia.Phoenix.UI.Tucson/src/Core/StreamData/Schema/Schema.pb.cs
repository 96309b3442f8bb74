#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema {
  /// <summary>
  /// Marked as non-user code, so the debugger steps over this class instead of stopping inside its
  /// initialization.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Schema {
    #region Static variables
    /// <summary>
    /// Each Descriptor/FieldAccessorTable pair below belongs to one message type and stays null
    /// until the assigner callback in the static constructor fills it.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_Coordinates__Descriptor;
    /// <summary>
    /// Accessor tables link a message's descriptor fields to the generated properties on the
    /// message and its Builder, so reflective field get and set calls work.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder> internal__static_dranetia_dragonfly_api_Coordinates__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_DividerValues__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.Builder> internal__static_dranetia_dragonfly_api_DividerValues__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_PtzVelocities__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.Builder> internal__static_dranetia_dragonfly_api_PtzVelocities__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_Drag__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.Builder> internal__static_dranetia_dragonfly_api_Drag__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.Builder> internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_ActionResult__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.Builder> internal__static_dranetia_dragonfly_api_ActionResult__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_Request__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request.Builder> internal__static_dranetia_dragonfly_api_Request__FieldAccessorTable;
    internal static pbd::MessageDescriptor internal__static_dranetia_dragonfly_api_Response__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response.Builder> internal__static_dranetia_dragonfly_api_Response__FieldAccessorTable;
    #endregion
    #region Descriptor
    /// <summary>
    /// The body is empty, so calling this leaves the registry unchanged; no extensions are declared
    /// alongside these messages.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    /// <summary>
    /// Assigned only inside the assigner callback, with the root descriptor the library builds from
    /// the embedded bytes.
    /// </summary>
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// Reading this property triggers the static constructor first, so callers get the built
    /// descriptor, not the field's initial null.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Runs once, before first use of any static member, which makes the message fields below safe
    /// to read from any message class.
    /// </summary>
    static Schema() {
      // The Base64 text is a serialized file descriptor split across string pieces; it is only
      // decoded to bytes here and parsed by the protocol buffer library, never read by hand.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CipUdWNzb24vQ29yZS9TdHJlYW1EYXRhL1NjaGVtYS9zY2hlbWEucHJvdG8S",
            "E3BlbGNvLmRyYWdvbmZseS5hcGkiTQoLQ29vcmRpbmF0ZXMSDAoBeBgKIAIo",
            "AToBMBIMCgF5GBQgAigBOgEwEgwKAXoYHiACKAE6ATASFAoJc3ViQ2VsbElE",
            "GCggAigNOgExIlEKDURpdmlkZXJWYWx1ZXMSHgoWcGVyY2VudEhlaWdodE9m",
            "RGl2aWRlchgKIAIoARIgChhwZXJjZW50VG9DZW50ZXJPZkRpdmlkZXIYFCAC",
            "KAEicgoNUHR6VmVsb2NpdGllcxIMCgF4GAogAigBOgEwEgwKAXkYFCACKAE6",
            "ATASDAoBehgeIAIoAToBMBIhChRzY3JlZW5Dcm9zc0luU2Vjb25kcxgoIAIo",
            "AToDMC41EhQKCXN1YkNlbGxJRBgyIAIoDToBMSKHAQoERHJhZxI4Cg5mcm9t",
            "Q2VsbENvb3JkcxgBIAIoCzIgLnBlbGNvLmRyYWdvbmZseS5hcGkuQ29vcmRp",
            "bmF0ZXMSNgoMdG9DZWxsQ29vcmRzGAIgAigLMiAucGVsY28uZHJhZ29uZmx5",
            "LmFwaS5Db29yZGluYXRlcxINCgVzbGlkZRgeIAIoCCIpChFHZXRBYnNvbHV0",
            "ZUNvb3JkcxIUCglzdWJDZWxsSUQYCiACKA06ATEiOQoMQWN0aW9uUmVzdWx0",
            "EhYKB3N1Y2Nlc3MYCiACKAg6BWZhbHNlEhEKB21lc3NhZ2UYFCACKAk6ACLy",
            "AwoHUmVxdWVzdBIKCgJpZBgKIAIoCRI5Cg1wdHpWZWxvY2l0aWVzGBQgASgL",
            "MiIucGVsY28uZHJhZ29uZmx5LmFwaS5QdHpWZWxvY2l0aWVzEicKBGRyYWcY",
            "HiABKAsyGS5wZWxjby5kcmFnb25mbHkuYXBpLkRyYWcSSQofZ2V0QWJzb2x1",
            "dGVDb29yZHNGcm9tQ2VsbENvb3JkcxgyIAEoCzIgLnBlbGNvLmRyYWdvbmZs",
            "eS5hcGkuQ29vcmRpbmF0ZXMSSQofZ2V0Q2VsbENvb3Jkc0Zyb21BYnNvbHV0",
            "ZUNvb3Jkcxg8IAEoCzIgLnBlbGNvLmRyYWdvbmZseS5hcGkuQ29vcmRpbmF0",
            "ZXMSOwoRc2V0QWJzb2x1dGVDb29yZHMYRiABKAsyIC5wZWxjby5kcmFnb25m",
            "bHkuYXBpLkNvb3JkaW5hdGVzEkEKEWdldEFic29sdXRlQ29vcmRzGFAgASgL",
            "MiYucGVsY28uZHJhZ29uZmx5LmFwaS5HZXRBYnNvbHV0ZUNvb3JkcxIfChBn",
            "ZXREaXZpZGVyVmFsdWVzGFogASgIOgVmYWxzZRJAChZzZXRab29tVW5kZXJD",
            "ZWxsQ29vcmRzGGQgASgLMiAucGVsY28uZHJhZ29uZmx5LmFwaS5Db29yZGlu",
            "YXRlcyK2AQoIUmVzcG9uc2USCgoCaWQYCiACKAkSMQoGcmVzdWx0GBQgASgL",
            "MiEucGVsY28uZHJhZ29uZmx5LmFwaS5BY3Rpb25SZXN1bHQSMAoGY29vcmRz",
            "GB4gASgLMiAucGVsY28uZHJhZ29uZmx5LmFwaS5Db29yZGluYXRlcxI5Cg1k",
            "aXZpZGVyVmFsdWVzGCggASgLMiIucGVsY28uZHJhZ29uZmx5LmFwaS5EaXZp",
            "ZGVyVmFsdWVzKiUKCUNvbnN0YW50cxIYCgtJR05PUkVfWk9PTRCd////////",
            "//8B"));
      // The library invokes this callback with the root FileDescriptor it parsed, so every static
      // field is set from that one instance.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        // Must come first: every line after it reads the Descriptor property, which returns this
        // field.
        descriptor = root;
        // MessageTypes is indexed in the order the messages are declared in the descriptor, so
        // index 0 through 7 must keep matching Coordinates through Response; a mismatch would bind
        // a class to another message's fields.
        internal__static_dranetia_dragonfly_api_Coordinates__Descriptor = Descriptor.MessageTypes[0];
        // The property name list pairs by position with the descriptor's fields, here X, Y, Z and
        // SubCellID; reordering the names would wire a field to the wrong property.
        internal__static_dranetia_dragonfly_api_Coordinates__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Coordinates.Builder>(internal__static_dranetia_dragonfly_api_Coordinates__Descriptor,
                new string[] { "X", "Y", "Z", "SubCellID", });
        // Index 1 holds the DividerValues message, whose two accessors are the height percentage
        // and the centre percentage of the divider.
        internal__static_dranetia_dragonfly_api_DividerValues__Descriptor = Descriptor.MessageTypes[1];
        internal__static_dranetia_dragonfly_api_DividerValues__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.DividerValues.Builder>(internal__static_dranetia_dragonfly_api_DividerValues__Descriptor,
                new string[] { "PercentHeightOfDivider", "PercentToCenterOfDivider", });
        // Index 2: PtzVelocities repeats Coordinates' X, Y, Z and SubCellID and adds
        // ScreenCrossInSeconds, so its names hold five entries in field order.
        internal__static_dranetia_dragonfly_api_PtzVelocities__Descriptor = Descriptor.MessageTypes[2];
        internal__static_dranetia_dragonfly_api_PtzVelocities__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.PtzVelocities.Builder>(internal__static_dranetia_dragonfly_api_PtzVelocities__Descriptor,
                new string[] { "X", "Y", "Z", "ScreenCrossInSeconds", "SubCellID", });
        // Index 3: Drag holds two Coordinates-typed fields plus the Slide flag.
        internal__static_dranetia_dragonfly_api_Drag__Descriptor = Descriptor.MessageTypes[3];
        internal__static_dranetia_dragonfly_api_Drag__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Drag.Builder>(internal__static_dranetia_dragonfly_api_Drag__Descriptor,
                new string[] { "FromCellCoords", "ToCellCoords", "Slide", });
        // Index 4: GetAbsoluteCoords carries only a SubCellID.
        internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__Descriptor = Descriptor.MessageTypes[4];
        internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.GetAbsoluteCoords.Builder>(internal__static_dranetia_dragonfly_api_GetAbsoluteCoords__Descriptor,
                new string[] { "SubCellID", });
        // Index 5: ActionResult pairs a Success flag with a Message text.
        internal__static_dranetia_dragonfly_api_ActionResult__Descriptor = Descriptor.MessageTypes[5];
        internal__static_dranetia_dragonfly_api_ActionResult__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.ActionResult.Builder>(internal__static_dranetia_dragonfly_api_ActionResult__Descriptor,
                new string[] { "Success", "Message", });
        // Index 6: Request has the widest accessor table, an Id followed by one property per kind
        // of action.
        internal__static_dranetia_dragonfly_api_Request__Descriptor = Descriptor.MessageTypes[6];
        // Nine names, in the descriptor's field order, starting with Id and ending with
        // SetZoomUnderCellCoords.
        internal__static_dranetia_dragonfly_api_Request__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Request.Builder>(internal__static_dranetia_dragonfly_api_Request__Descriptor,
                new string[] { "Id", "PtzVelocities", "Drag", "GetAbsoluteCoordsFromCellCoords", "GetCellCoordsFromAbsoluteCoords", "SetAbsoluteCoords", "GetAbsoluteCoords", "GetDividerValues", "SetZoomUnderCellCoords", });
        // Index 7: Response, the last message type; a new message type would need its own index,
        // field pair and block here.
        internal__static_dranetia_dragonfly_api_Response__Descriptor = Descriptor.MessageTypes[7];
        internal__static_dranetia_dragonfly_api_Response__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response, global::Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.Response.Builder>(internal__static_dranetia_dragonfly_api_Response__Descriptor,
                new string[] { "Id", "Result", "Coords", "DividerValues", });
        // Returns no extension registry, so the library keeps the descriptor as first parsed
        // instead of re-reading it with extensions.
        return null;
      };
      // The empty array means this descriptor depends on no other file descriptors; the assigner
      // runs during this call, so the fields are set before the static constructor returns.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
    
  }
}

#endregion Designer generated code
