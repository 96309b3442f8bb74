using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Tells the unit to install a downloaded firmware file.
  /// </summary>
  public class FileInstallMsg : MsgWrap
  {
    private readonly FileInstall.Builder _b = FileInstall.CreateBuilder();

    public FileInstallMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.FILE_INSTALL)
    {
    }

    public void SetFilename(string file)
    {
      _b.FileName = file;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.FileInstall = _b.Build();
    }
  }
}
