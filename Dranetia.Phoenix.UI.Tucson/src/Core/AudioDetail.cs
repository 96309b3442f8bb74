/*
 * Stream details for audio, built with a fixed default frame rate of 30 passed to the base class.
 */
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
  public class AudioDetail : StreamDetail
  {
    public AudioDetail() : base(DEFAULT_FRAME_RATE)
    {
    }

    const int DEFAULT_FRAME_RATE = 30;
  }
}
