using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// The four bytes that start every frame in both directions: the protocol's magic number (CFG_MAGIC_NUM) as a
  /// big-endian 32-bit value. The varint length of the message follows them.
  /// </summary>
  public static class ResponseMessageSignature
  {
    public const byte Sig1 = 0x00;
    public const byte Sig2 = 0x00;
    public const byte Sig3 = (byte)((int)CFG_MAGIC_NUM.CFG_MAGIC_NUM >> 8);
    public const byte Sig4 = (byte)((int)CFG_MAGIC_NUM.CFG_MAGIC_NUM & 0xFF);
    public const int Length = 4;

    /// <summary>Signature, varint length and payload, as one array.</summary>
    public static byte[] Frame(byte[] payload)
    {
      var frame = new MemoryStream(payload.Length + Length + 5);
      frame.Write(new[] { Sig1, Sig2, Sig3, Sig4 }, 0, Length);
      var coded = CodedOutputStream.CreateInstance(frame);
      coded.WriteRawVarint32((uint)payload.Length);
      coded.WriteRawBytes(payload);
      coded.Flush();
      return frame.ToArray();
    }
  }
}
