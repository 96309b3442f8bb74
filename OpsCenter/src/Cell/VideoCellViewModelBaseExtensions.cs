using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
  /// <summary>
  /// Chooses main or reduced stream per cell from the layout, maximized state and cell area; Optera
  /// devices follow their own layout list.
  /// </summary>
  public static class VideoCellViewModelBaseExtensions
  {
    private static readonly string[] DOWNGRADE_EXEMPT_LAYOUTS = new string[1]
    {
      LayoutType.PIP.ToLayoutTypeString()
    };
    private static readonly string[] OPTERA_PRIMARY_LAYOUTS = new string[3]
    {
      LayoutType.C1.ToLayoutTypeString(),
      LayoutType.C2.ToLayoutTypeString(),
      LayoutType.C3.ToLayoutTypeString()
    };

    // We will extend the Secondary stream to these areas (width*height) of window.
    // values are the size of the largest pip we will allow. pip count is (total windows in group) / 3
    // 6 pip = 4800, 
    // 8 pip = 3600, 
    private const int SECONDARY_STREAM_AREA_THRESHOLD = 3600;

    public static Task DowngradeOrUpgradeVideoQuality(this VideoCellViewModelBase videoCell, ISerCellGridDefinition layout)
    {
      // The upgrade branch is taken whenever no downgrade is forced, so a null cell or an exempt
      // layout upgrades.
      return !videoCell.ShouldForceDowngradedStream(layout) ? videoCell.UpgradeVideoQuality() : videoCell.DowngradeVideoQuality();
    }

    public static bool ShouldForceDowngradedStream(this VideoCellViewModelBase videoCell, ISerCellGridDefinition layout)
    {
      if (videoCell == null)
        return false;
      // Optera cells ignore cell size entirely and decide on layout ID alone.
      if (videoCell.DataSource?.DeviceInfo != null && videoCell.DataSource.DeviceInfo.DeviceType == StreamingDeviceType.Optera)
      {
        Log.Debug("DataInterface EndPoints");
        foreach (ISerDataInterface dataInterface in videoCell.DataSource.DataInterfaces)
          Log.Debug(string.Format("    {0}", (object) dataInterface.EndPoint));
        return ShouldForceDowngradedStreamForOptera(layout, videoCell.IsMaximizedCellActivated);
      }
      return ShouldForceDowngradedStream(videoCell.CellDefinition, layout, videoCell.IsMaximizedCellActivated);
    }

    private static bool ShouldForceDowngradedStream(ISerCellDefinition cellDefinition, ISerCellGridDefinition layout, bool isMaximized)
    {
      // Width and height are truncated before multiplying, so a 59.9 x 60.9 cell gives 59*60 = 3540
      // and downgrades, while 60 x 60 = 3600 keeps the main stream.
      return !DOWNGRADE_EXEMPT_LAYOUTS.Contains(layout.ID) && !isMaximized && (int) cellDefinition.Width * (int) cellDefinition.Height < SECONDARY_STREAM_AREA_THRESHOLD;
    }

    private static bool ShouldForceDowngradedStreamForOptera(ISerCellGridDefinition layout, bool isMaximized)
    {
      // Any layout outside C1, C2 and C3 downgrades an Optera cell unless it is maximized.
      return !OPTERA_PRIMARY_LAYOUTS.Contains(layout.ID) && !isMaximized;
    }
  }
}
