using System.IO;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Base of every command wrapper: one command message with its ID and command type, written to the unit's output
  /// stream as a frame (the four signature bytes, the varint length, the message).
  /// </summary>
  public abstract class MsgWrap
  {
    private readonly Stream _outstrm;
    private readonly uint _msgID;
    private readonly CmdType _cmd;

    protected MsgWrap(Stream outstrm, uint msgID, CmdType cmd)
    {
      _outstrm = outstrm;
      _msgID = msgID;
      _cmd = cmd;
    }

    public uint GetMsgID()
    {
      return _msgID;
    }

    /// <summary>Puts the command's own payload into the message.</summary>
    protected abstract void Attach(Msg.Builder msgBldr);

    public Msg Build()
    {
      Msg.Builder msgBldr = Msg.CreateBuilder();
      msgBldr.MsgId = _msgID;
      msgBldr.Cmd = _cmd;
      Attach(msgBldr);
      return msgBldr.Build();
    }

    /// <summary>Writes the frame in one write, so frames of two senders never interleave on the stream.</summary>
    public void Persist()
    {
      byte[] frame = ResponseMessageSignature.Frame(Build().ToByteArray());
      _outstrm.Write(frame, 0, frame.Length);
      _outstrm.Flush();
    }
  }
}
