#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  /// <summary>
  /// The numbers, not the names, go over the wire; renumbering a member changes what existing peers
  /// decode. An unset analytic type reads back as ObjectInZone, since it is zero.
  /// </summary>
  public enum AnalyticType {
    /// <summary>
    /// this analytic type detects when an object is within any of the zones specified.
    /// </summary>
    [pbr::OriginalName("OBJECT_IN_ZONE")] ObjectInZone = 0,
    /// <summary>
    /// this analytic type detects oncoming traffic in a zone.
    /// </summary>
    [pbr::OriginalName("WRONG_WAY_ZONE")] WrongWayZone = 1,
    /// <summary>
    /// this analytic type counts the number of objects crossing one ore more zone subparts, aka lines.
    /// </summary>
    [pbr::OriginalName("OBJECT_LINE_COUNTER")] ObjectLineCounter = 2,
  }

  #endregion

}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
