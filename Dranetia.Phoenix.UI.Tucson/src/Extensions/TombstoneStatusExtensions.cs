/*
 * Gives true only for Status.Success and false for every other status value.
 */
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
  public static class TombstoneStatusExtensions
  {
    public static bool IsSuccess(this Status status)
    {
      if (status == Status.Success)
      { return true; }

      return false;
    }
  }
}
