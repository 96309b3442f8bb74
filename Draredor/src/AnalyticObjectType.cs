/*
 * Declares the protobuf enumeration of object classes, with each member linked by its OriginalName
 * attribute to the name the schema uses for it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  /// <summary>
  /// this object class is one of the predefined set of types
  /// </summary>
  public enum AnalyticObjectType {
    /// <summary>
    /// Zero is the default for an unset enum field, so Unknown also covers an object class that was
    /// never given.
    /// </summary>
    [pbr::OriginalName("UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("PERSON")] Person = 1,
    [pbr::OriginalName("VEHICLE")] Vehicle = 2,
    [pbr::OriginalName("BICYCLE")] Bicycle = 3,
  }

  #endregion

}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
