#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  /// <summary>
  /// With zero as its only member, an unset capability field and an explicit
  /// ObjectLineCounterEvents are indistinguishable once received.
  /// </summary>
  public enum AnalyticCapability {
    /// <summary>
    /// this capability defines if the analytic type OBJECT_LINE_COUNTER is supported along with the event notification periodicity.
    /// </summary>
    [pbr::OriginalName("OBJECT_LINE_COUNTER_EVENTS")] ObjectLineCounterEvents = 0,
  }

  #endregion

}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
