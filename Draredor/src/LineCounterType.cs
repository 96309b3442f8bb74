#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Draredor {

  #region Messages
  /// <summary>
  /// A well-formed zone is required to generate data, but as some uses are insensitive to inversion, 
  /// the predefined directions represent source and target description based on zone vertices ordering. 
  /// The actual meaning of each predefined direction will follow from the zone shape.
  /// </summary>
  public enum LineCounterType {
    /// <summary>
    /// Unidirectional is zero, so a counter type left unset is received as Unidirectional. The
    /// direction it denotes follows from the zone's vertex order, not from this value alone.
    /// </summary>
    [pbr::OriginalName("UNIDIRECTIONAL")] Unidirectional = 0,
    [pbr::OriginalName("BIDIRECTIONAL")] Bidirectional = 1,
    [pbr::OriginalName("OMNIDIRECTIONAL")] Omnidirectional = 2,
  }

  #endregion

}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
