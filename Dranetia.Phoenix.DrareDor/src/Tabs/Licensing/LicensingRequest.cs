/*
 * Fetches the manual license request file for an activation ID from the service and lets the user
 * save it to disk. It keeps the window manager and service client passed at construction and does
 * all its work in DownloadLicensingBinFile. A null file response is logged and shown in an error
 * dialog, and errors while saving are only logged.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    /// License Request Collaborator.
    /// </summary>
    public class LicensingRequest : SeObservableObject
    {
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISerenityClientService _serClient;

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="windowMgr">Window Manager.</param>
        /// <param name="serClient">Serenity client.</param>
        public LicensingRequest(IGlobalWindowManager windowMgr, ISerenityClientService serClient)
        {
            _windowMgr = windowMgr;
            _serClient = serClient;
        }

        /// <summary>
        /// Obtain the bin file from serenity and requests a save request via save file dialog.
        /// </summary>
        /// <param name="activationId"></param>
        public async Task DownloadLicensingBinFile(string activationId)
        {
            var response = await _serClient.GetManualLicenseRequestFileAsync(activationId);
            if (response != null)
            {
                try
                {
                    // The suggested file name is the ID plus ".bin", so ID ABC gives ABC.bin, and
                    // the dialog offers all file types.
                    string binFile = _windowMgr.ShowSaveFileDialog(
                        PhoenixStrings.ManualActivateLicenseLabel, ".*",
                        PhoenixStrings.AllFilesFilter, activationId + ".bin");

                    // An empty or whitespace path writes nothing and reports nothing.
                    if (!string.IsNullOrWhiteSpace(binFile))
                    {
                        // File.WriteAllBytes replaces any existing file at the chosen path with
                        // the returned bytes.
                        File.WriteAllBytes(binFile, response.Bytes);
                    }
                }
                catch (Exception ex)
                {
                    Log.WarnException("Error to save license file.", ex);
                }
            }
            else
            {
                // After the error is logged and shown, the method returns normally, so the caller
                // carries on.
                Log.Error("Error to download the license file.");
                _windowMgr.ShowErrorDialog(PhoenixStrings.ErrorDialogTitle, 
                    PhoenixStrings.ErrorDownloadLicenseFile);
            }
        }
    }
}
