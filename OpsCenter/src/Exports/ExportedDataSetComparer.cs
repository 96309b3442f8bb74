/*
 * Orders ExportedDataSetModel rows by the SortBy key: completion time, owner display name or byte
 * size. Any other key falls back to name, and Descending negates the result.
 */
using System;
using System.ComponentModel;
using Dranetia.Phoenix.Common.ListViewSorting;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// Class to assist in custome sorting the exportManifestListView
  /// </summary>
  public class ExportedDataSetComparer : ListViewCustomComparer<ExportedDataSetModel>
  {
    protected override int CompareObjects(ExportedDataSetModel x, ExportedDataSetModel y)
    {
      // Any exception during comparison makes the pair compare as equal.
      try
      {
        int returnVal = 0;
        switch (SortBy)
        {
          case "Completed":
            returnVal = x.Completed.CompareTo(y.Completed);
            break;
          case "OwnerFriendlyName":
            returnVal = String.Compare(x.OwnerFriendlyName, y.OwnerFriendlyName);
            break;
          case "Size":
            returnVal = (x.Size).CompareTo(y.Size);
            break;
          default:
            returnVal = String.Compare(x.Name, y.Name);
            break;
        }

        // For example, sizes 10 and 20 compare as -1 ascending and 1 descending.
        if (SortDirection == ListSortDirection.Descending)
          returnVal = -returnVal;

        return returnVal;
      }
      catch (Exception)
      {
        //do nothing
        return 0;
      }
    }
  }
}
