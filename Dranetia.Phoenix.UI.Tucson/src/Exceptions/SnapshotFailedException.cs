/*
 * Plain exception with the standard constructors. It is outside the DecoderException hierarchy, so
 * handlers for decoder exceptions do not catch it.
 */
using System;

namespace Dranetia.Phoenix.UI.Tucson.Exceptions
{
  public class SnapshotFailedException : Exception
  {
    public SnapshotFailedException() { }
    public SnapshotFailedException(string message) : base(message) { }
    public SnapshotFailedException(string message, Exception inner) : base(message, inner) { }
  }
}
