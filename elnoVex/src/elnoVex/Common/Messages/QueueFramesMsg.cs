using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Queues the frames of a video stream from a time at a speed, to play next.
  /// </summary>
  public class QueueFramesMsg : MsgWrap
  {
    private readonly VideoQueueFrames.Builder _b = VideoQueueFrames.CreateBuilder();
    private readonly PlayParams.Builder _pp = PlayParams.CreateBuilder();

    public QueueFramesMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.VIDEO_QUEUE_FRAMES)
    {
    }

    public void SetHandle(uint hndl)
    {
      _b.Handle = hndl;
    }

    public void SetAnchor(long anchor)
    {
      _pp.Anchor = anchor;
    }

    public void SetInitiate(long initiate)
    {
      _pp.Initiate = initiate;
    }

    public void SetSpeed(double speed)
    {
      _pp.Speed = speed;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      _b.Playparams = _pp.Build();
      msgBldr.VideoQueueFrames = _b.Build();
    }
  }
}
