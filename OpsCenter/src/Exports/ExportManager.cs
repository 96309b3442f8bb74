using System.Threading.Tasks;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// This class is used to manage Exports.
  /// </summary>
  public class ExportManager : SeManagerBase
  {
    private readonly UpdateExportClipSerDataHelper _updateExportClipSerDataHelper;

    /// <summary>
    /// This constructor creates an instance of ExportManager class.
    /// </summary>
    /// <param name="securityManager">The security manager</param>
    /// <param name="bookmarkManager">bookmark manager</param>
    /// <param name="clipManager">clip manager</param>
    /// <param name="dispatcher">dispatcher instance</param>
    public ExportManager(ISecurityManager securityManager, IBookmarkManager bookmarkManager, IClipManager clipManager, IDispatcher dispatcher) : base(securityManager, null)
    {
      // Kept per manager so logoff can clear it and the export playlist is rebuilt at the next
      // login.
      this._updateExportClipSerDataHelper = new UpdateExportClipSerDataHelper(this);
      ExportSerenityManager = new ExportSerenityManager(securityManager, bookmarkManager, clipManager, dispatcher);
      ExportDownloadManager = new ExportDownloadManager(securityManager);
    }

    /// <summary>
    /// Handler for UserLoggedOff
    /// </summary>
    /// <param name="msg">the LogoffMessage</param>
    protected override void OnUserLoggedOff(UserLogoffMessage msg)
    {
      base.OnUserLoggedOff(msg);

      //Reset this to allow Export Playlist to be rebuilt on login
      this._updateExportClipSerDataHelper.Clear();
    }

    /// <summary>
    /// Export Serenity Manager
    /// </summary>
    public ExportSerenityManager ExportSerenityManager { get; set; }

    /// <summary>
    /// Export download Manager
    /// </summary>
    public ExportDownloadManager ExportDownloadManager { get; set; }

    /// <summary>
    /// Checks if the entity has permission to create export
    /// </summary>
    /// <param name="systemId">Id of the systme in which the permission needs to be checked</param>
    /// <returns></returns>
    internal async Task<bool> CheckHasAddExportPermission(string systemId)
    {
      // No serenity manager means the permission is reported as absent rather than throwing.
      if (ExportSerenityManager == null)
        return false;

      return await ExportSerenityManager.CheckHasAddExportPermission(systemId);
    }
  }
}
