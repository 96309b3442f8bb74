namespace elnoVex.utils
{
  /// <summary>The engine reads the ids of the changed line counters of a LINE_COUNTERS_UPDATE event under this name.</summary>
  public sealed partial class ResponseMsg
  {
    public global::System.Collections.Generic.IList<string> LineCounterIdsList
    {
      get { return global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Select(LineCountersList, c => c.GUID)); }
    }
  }
}
