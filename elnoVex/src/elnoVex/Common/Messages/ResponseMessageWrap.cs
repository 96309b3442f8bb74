using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// A response: parsed from a received frame, or built here (a local status for a request that got no reply, or the
  /// reply a unit writes back when the output stream is given).
  /// </summary>
  public class ResponseMessageWrap
  {
    private readonly Stream _outstrm;
    private readonly ResponseMsg.Builder _builder;

    public ResponseMessageWrap(Stream outstrm, uint msgID) : this(outstrm, msgID, CmdType.CMD_ERROR)
    {
    }

    public ResponseMessageWrap(Stream outstrm, uint msgID, CmdType cmd)
    {
      _outstrm = outstrm;
      _builder = ResponseMsg.CreateBuilder();
      _builder.MsgId = msgID;
      _builder.Cmd = cmd;
      _builder.Status = 0;
    }

    /// <summary>The builder, for the reply fields that have no setter of their own here.</summary>
    public ResponseMsg.Builder Builder => _builder;

    public void SetStatus(int status)
    {
      _builder.Status = status;
    }

    public void SetHandle(uint handle)
    {
      _builder.Handle = handle;
    }

    public void SetValue(string value)
    {
      _builder.Value = value;
    }

    public ResponseMsg Build()
    {
      return _builder.Build();
    }

    /// <summary>Writes the response as one frame to the output stream given at construction.</summary>
    public void Persist()
    {
      byte[] frame = ResponseMessageSignature.Frame(Build().ToByteArray());
      _outstrm.Write(frame, 0, frame.Length);
      _outstrm.Flush();
    }

    /// <summary>
    /// Parses the frame that starts at offset: the signature, the varint length and that many bytes of message.
    /// </summary>
    public static ResponseMsg Parse(byte[] buffer, int offset, int length)
    {
      var input = CodedInputStream.CreateInstance(buffer, offset + ResponseMessageSignature.Length, length - ResponseMessageSignature.Length);
      int size = (int)input.ReadRawVarint32();
      int header = ResponseMessageSignature.Length + CodedOutputStream.ComputeRawVarint32Size((uint)size);
      return ResponseMsg.ParseFrom(CodedInputStream.CreateInstance(buffer, offset + header, size));
    }
  }
}
