using System;
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;


namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Requests a new audio stream from a URL or an XML pipeline, with its start position and speed.
  /// </summary>
  public class AudioAddMsg : MsgWrap
  {
    private AudioAdd.Builder _bvadd;

    public AudioAddMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_ADD)
    {
      _bvadd = AudioAdd.CreateBuilder();
    }


    public void SetXmlPipeline(string xmlPipeline)
    {
      _bvadd.XmlPipeline = xmlPipeline;
    }

    public void SetURL(string url)
    {
      _bvadd.Url = url;
    }

    public void SetAnchor(Int64 anchor)
    {
      _bvadd.Anchor = anchor;
    }

    public void SetInitiate(Int64 initiate)
    {
      _bvadd.Initiate = initiate;
    }

    public void SetSpeed(Double speed)
    {
      _bvadd.Speed = speed;
    }

    public void SetForceTcp(bool forceTcp)
    {
      _bvadd.ForceTcp = forceTcp;
    }

    /// <summary>
    /// Fields that are never set are left out of the built message.
    /// </summary>
    protected override void Attach(Msg.Builder msgBldr)
    {
      AudioAdd bu = _bvadd.Build();
      msgBldr.AudioAdd = bu;
    }
  }
}
