using System.IO;
using Google.ProtocolBuffers;
using elnoVex.utils;

namespace elnoVex.Common.Messages
{
  /// <summary>
  /// Chooses what the overlay of the unit's neural-network analytics shows for one stream. A command of the newer
  /// protocol revision: its payload travels as field <see cref="NewerFields.MsgConfigureDnnAnalyticsOverlay"/> of Msg.
  /// </summary>
  public class ConfigureDNNAnalyticsOverlayMsg : MsgWrap
  {
    private uint _streamHandle;
    private bool _onlyShowActiveOverlays;
    private bool _showBoundingBoxes;
    private bool _showZones;
    private bool _showCountingLines;
    private bool _showCountingLineCounts;

    public ConfigureDNNAnalyticsOverlayMsg(Stream outstrm, uint msgID)
      : base(outstrm, msgID, CmdType.CONFIGURE_DNN_ANALYTICS_OVERLAY)
    {
    }

    public void SetStreamHandle(uint streamHandle) { _streamHandle = streamHandle; }

    public void SetOnlyShowActiveOverlays(bool value) { _onlyShowActiveOverlays = value; }

    public void SetShowBoundingBoxes(bool value) { _showBoundingBoxes = value; }

    public void SetShowZones(bool value) { _showZones = value; }

    public void SetShowCountingLines(bool value) { _showCountingLines = value; }

    public void SetShowCountingLineCounts(bool value) { _showCountingLineCounts = value; }

    protected override void Attach(Msg.Builder msgBldr)
    {
      msgBldr.UnknownFields = NewerFields.With(msgBldr.UnknownFields, o => NewerFields.WriteNested(o, NewerFields.MsgConfigureDnnAnalyticsOverlay, n =>
      {
        n.WriteUInt32(1, null, _streamHandle);
        n.WriteBool(2, null, _onlyShowActiveOverlays);
        n.WriteBool(3, null, _showBoundingBoxes);
        n.WriteBool(4, null, _showZones);
        n.WriteBool(5, null, _showCountingLines);
        n.WriteBool(6, null, _showCountingLineCounts);
      }));
    }
  }
}
