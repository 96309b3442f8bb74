/*
 * Builds a PTZ_NOTIFICATION command for one stream handle, with an InMotion flag and an event time
 * in milliseconds held as a 64-bit value. Attach builds all three fields onto the given
 * Msg.Builder, so they must be set before it.
 */
using System;
using System.IO;
using elnoVex.utils;
using Google.ProtocolBuffers;

namespace elnoVex.Common.Messages
{
  public class PtzNotificationMsg : MsgWrap
  {
    private PtzNotification.Builder _builder;

    public PtzNotificationMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.PTZ_NOTIFICATION)
    {
      _builder = PtzNotification.CreateBuilder();
    }

    public void SetStreamHandle(uint hndl)
    {
      _builder.StreamHandle = hndl;
    }

    public void SetInMotion(bool inMotion)
    {
      _builder.InMotion = inMotion;
    }

    public void SetEventTimeInMSec(Int64 eventTimeInMSec)
    {
      _builder.EventTimeInMSec = eventTimeInMSec;
    }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.PtzNotification = _builder.Build();
    }
  }
}
