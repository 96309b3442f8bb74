#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  /// <summary>
  /// enumerate the generic response statuses. This is primarily intended for internal usage.
  /// </summary>
  public enum GenericResponseStatus {
    /// <summary>
    /// Ok is zero, so a response whose status field was never set reads as Ok rather than Error.
    /// Values added later elsewhere arrive as plain numbers outside these three.
    /// </summary>
    [pbr::OriginalName("OK")] Ok = 0,
    [pbr::OriginalName("ERROR")] Error = 1,
    [pbr::OriginalName("UNSUPPORTED")] Unsupported = 2,
  }

  #endregion

}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
