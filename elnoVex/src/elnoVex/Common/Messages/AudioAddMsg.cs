/*
 * Builds an AUDIO_ADD command. Each setter fills one field of a protobuf AudioAdd builder. Attach
 * overrides MsgWrap: it builds that payload and sets it on the Msg.Builder it is handed. Build
 * creates an immutable message, so only fields set before Attach are sent.
 */
using System;
using Google.ProtocolBuffers;
using elnoVex.utils;
using System.IO;


namespace elnoVex.Common.Messages
{
  public class AudioAddMsg : MsgWrap
  {
    private AudioAdd.Builder _b;

    public AudioAddMsg(Stream outstrm, uint msgID) :
      base(outstrm, msgID, CmdType.AUDIO_ADD)
    {
      _b = AudioAdd.CreateBuilder();
    }


    public void SetXmlPipeline(string xmlPipeline)
    {
      _b.XmlPipeline = xmlPipeline;
    }

    public void SetURL(string url)
    {
      _b.Url = url;
    }

    public void SetAnchor(Int64 anchor)
    {
      _b.Anchor = anchor;
    }

    public void SetInitiate(Int64 initiate)
    {
      _b.Initiate = initiate;
    }

    public void SetSpeed(Double speed)
    {
      _b.Speed = speed;
    }

    public void SetForceTcp(bool forceTcp)
    {
      _b.ForceTcp = forceTcp;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.AudioAdd = _b.Build();
    }
  }
}
