using System.IO;
using elnoVex.Common.Messages;
using elnoVex.utils;

namespace Common.Messages
{
  /// <summary>
  /// Asks the unit to re-export a recorded file into another file; the reply carries the export's handle. A command of
  /// the newer protocol revision: its payload travels as field <see cref="NewerFields.MsgExportAdd"/> of Msg.
  /// </summary>
  public class ExportAddMsg : MsgWrap
  {
    private string _inputFileUrl = "";
    private string _outputFile = "";

    public ExportAddMsg(Stream outstrm, uint msgID) : base(outstrm, msgID, CmdType.EXPORT_ADD)
    {
    }

    public void SetInputFileUrl(string inputFileUrl) { _inputFileUrl = inputFileUrl; }

    public void SetOutputFile(string outputFile) { _outputFile = outputFile; }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.UnknownFields = NewerFields.With(msgBldr.UnknownFields, o => NewerFields.WriteNested(o, NewerFields.MsgExportAdd, n =>
      {
        n.WriteString(1, null, _inputFileUrl);
        n.WriteString(2, null, _outputFile);
      }));
    }
  }

  /// <summary>Ends the export chosen by its handle (field <see cref="NewerFields.MsgExportDelete"/> of Msg).</summary>
  public class ExportDeleteMsg : MsgWrap
  {
    private uint _processHandle;

    public ExportDeleteMsg(Stream outstrm, uint msgID) : base(outstrm, msgID, CmdType.EXPORT_DELETE)
    {
    }

    public void SetProcessHandle(uint processHandle) { _processHandle = processHandle; }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.UnknownFields = NewerFields.With(msgBldr.UnknownFields, o => NewerFields.WriteNested(o, NewerFields.MsgExportDelete, n =>
      {
        n.WriteUInt32(1, null, _processHandle);
      }));
    }
  }
}
