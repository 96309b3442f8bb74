using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Tells the unit to fetch a firmware file and its checksum file (uploaded by FTP).
  /// </summary>
  public class FileDownloadMsg : MsgWrap
  {
    private readonly FileDownload.Builder _b = FileDownload.CreateBuilder();

    public FileDownloadMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.FILE_DOWNLOAD)
    {
    }

    public void SetChecksum(string checksum)
    {
      _b.ChecksumPath = checksum;
    }

    public void SetFilename(string file)
    {
      _b.FilePath = file;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.FileDownload = _b.Build();
    }
  }
}
