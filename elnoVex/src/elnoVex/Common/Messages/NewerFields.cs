using System;
using System.IO;
using Google.ProtocolBuffers;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Fields of the newer protocol revision that the embedded schema does not hold (DNN overlay, export, the newer video
  /// add options). They are written as fields the schema does not name, with numbers after its last one, so they
  /// travel on the wire and a reader of the schema keeps them as unknown fields.
  /// </summary>
  public static class NewerFields
  {
    public const int VideoAddEnableAllFrameRewind = 20;
    public const int VideoAddStreamIsTranscoded = 21;
    public const int VideoAddUseFixedLatency = 22;
    public const int VideoAddRtpLiveLatencyMs = 23;
    public const int VideoAddThermalEtdConfig = 24;
    public const int MsgConfigureDnnAnalyticsOverlay = 58;
    public const int MsgExportAdd = 59;
    public const int MsgExportDelete = 60;

    /// <summary>The set with the fields that <paramref name="write"/> writes added.</summary>
    public static UnknownFieldSet With(UnknownFieldSet fields, Action<CodedOutputStream> write)
    {
      var raw = new MemoryStream();
      var output = CodedOutputStream.CreateInstance(raw);
      write(output);
      output.Flush();

      var builder = UnknownFieldSet.CreateBuilder(fields);
      var input = CodedInputStream.CreateInstance(raw.ToArray());
      uint tag;
      string name;
      while (input.ReadTag(out tag, out name))
      {
        builder.MergeFieldFrom(tag, input);
      }

      return builder.Build();
    }

    /// <summary>A nested message of the newer revision, written by <paramref name="write"/>, as a field of a message.</summary>
    public static void WriteNested(CodedOutputStream output, int fieldNumber, Action<CodedOutputStream> write)
    {
      var raw = new MemoryStream();
      var nested = CodedOutputStream.CreateInstance(raw);
      write(nested);
      nested.Flush();
      output.WriteBytes(fieldNumber, null, ByteString.CopyFrom(raw.ToArray()));
    }
  }
}
