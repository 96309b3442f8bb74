/*
 * Updates a connected decoder's firmware from package files kept in a local TombstoneFirmware
 * folder. Execute picks packages newer than the decoder's version, or every package when the
 * ForceUpdate setting is on, and broadcasts a start message. It then uploads exactly two packages
 * over FTP, installs the .tgz one, reboots, re-reads the version, validates the install and
 * rotates the FTP password. Before uploading it tries to delete earlier copies from the decoder
 * and creates a remote folder named after a package. A DecoderException is rethrown as is; any
 * other failure is wrapped in a DecoderOperationException.
 */
using elnoVex;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Dranetia.Phoenix.UI.Tucson.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core.Update
{
	public class DecoderUpdater
	{
		private readonly string _tombstoneFirmwareLocation;
		/// <summary>
		/// Decoders reporting a version below this get no updates at all, even with ForceUpdate
		/// set, because FindAvailableFirmwareUpdates checks it before looking at any package.
		/// </summary>
		private static readonly TombstoneVersion MIN_VERSION_TO_UPGRADE = new TombstoneVersion("0.0.0.63");

		/// <summary>
		/// Only a package with this extension is installed; the other uploaded package is not
		/// installed by this class.
		/// </summary>
		private const string _firmwareExtension = ".tgz";

		/// <summary>
		/// When true, every file in the folder counts as an update whatever its version, and
		/// Execute skips the post-reboot check that no newer package remains.
		/// </summary>
		private static bool ForceUpdate
		{
			get
			{
				return Settings.Default.ForceUpdate;
			}
		}

		public DecoderUpdater()
		{
			_tombstoneFirmwareLocation = Path.Combine(CommonDirectories.AppDirectory, "TombstoneFirmware");
			Log.InfoFormat("Looking for firmware in {0}.", _tombstoneFirmwareLocation);
		}

		public async Task Execute(Decoder decoder)
		{
			bool filesUploaded = false;
			try
			{
				// A disconnected decoder is skipped: the method returns without error and without
				// sending the start message.
				if (decoder.IsConnected)
				{
					IList<FirmwareInfo> firmwareUpdates = FindAvailableFirmwareUpdates(decoder);
					if (!firmwareUpdates.Any())
					{
						Log.DebugFormat("No firmware update available for {0}.", decoder.IP);
						return;
					}

					GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new SystemUpdatesStartedMessage());

					await UploadFirmware(decoder, firmwareUpdates);
					filesUploaded = true;
					// The first .tgz package found is the one installed.
					FirmwareInfo info = firmwareUpdates.FirstOrDefault(x => x.Extension == _firmwareExtension);

					if (info != null && info.Extension != null)
					{
						await decoder.FileInstall(info.FileName);
						await decoder.Reboot();

						// The version is re-read after the reboot so the following check compares
						// against what the decoder now reports.
						TombstoneStatus status = await decoder.GetStatus();
						decoder.FirmwareVersion =
							new TombstoneVersion(status.SysVersion);

						Log.Info($"Decoder updated to {decoder.FirmwareVersion}");

						// If a package is still newer than the rebooted decoder's version, the
						// install did not take effect and the update is reported as failed before
						// validation runs.
						if (!ForceUpdate
							&& FindAvailableFirmwareUpdates(decoder).Any())
						{
							throw new
								DecoderOperationException(
								$"Decoder {decoder.MonitorConfig.IPAddress} update failed");
						}

						await decoder.InstallValidate();

						if (!await decoder.TryUpdateFtpPassword())
						{
							throw new
								DecoderOperationException("Could not update FTP password after update");
						}
					}
					else
					{
						// No .tgz among the packages means nothing can be installed, which is an
						// error even though the files were already uploaded.
						throw new DecoderOperationException("Unable to update Decoder. Check firmware files.");
					}
				}
			}
			catch (DecoderException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// Anything that is not a DecoderException, for example an IO error reading the
				// firmware folder, is wrapped so callers see a DecoderOperationException with the
				// same message.
				throw new DecoderOperationException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Returns an empty list when the folder is empty or the decoder is below the minimum
		/// version; otherwise it returns each file whose parsed version is greater than the
		/// decoder's, or every file under ForceUpdate.
		/// </summary>
		private List<FirmwareInfo> FindAvailableFirmwareUpdates(Decoder decoder)
		{
			var firmwareFiles = Directory.GetFiles(_tombstoneFirmwareLocation);
			var firmwareUpdates = new List<FirmwareInfo>();

			if (firmwareFiles == null
				|| !firmwareFiles.Any()
				|| decoder.FirmwareVersion.CompareTo(MIN_VERSION_TO_UPGRADE) < 0)
			{
				return firmwareUpdates;
			}

			foreach (var firmwareFile in firmwareFiles)
			{
				var firmware = new FirmwareInfo(firmwareFile);
				if (ForceUpdate || firmware.Version.CompareTo(decoder.FirmwareVersion) > 0)
				{
					firmwareUpdates.Add(firmware);
				}
			}
			return firmwareUpdates;
		}

		/// <summary>
		/// Creates the remote package folder; TLS follows the decoder's UsesFtps flag and the login
		/// uses the decoder's current FTP password.
		/// </summary>
		private FtpWebRequest BuildMakeDirectoryRequest(Decoder decoder, Uri link)
		{
			var request = WebRequest.Create(link) as FtpWebRequest;
			request.EnableSsl = decoder.UsesFtps;
			request.Method = WebRequestMethods.Ftp.MakeDirectory;
			request.Credentials = new NetworkCredential("phoenix", decoder.GetFtpPassword());

			return request;
		}

		private async Task UploadFirmware(Decoder decoder, IList<FirmwareInfo> firmwareInfo)
		{

			try
			{
				// Exactly two packages are expected. Any other count throws without uploading,
				// so Execute does not go on to try the install.
				if (firmwareInfo == null
					|| firmwareInfo.Count != 2)
				{
					throw new DecoderOperationException("Unexpected number of firmware files.");
				}

				bool firmwareFolderCreated = false;
				foreach (var fInfo in firmwareInfo)
				{
					// The folder name is the file name minus its last four characters, e.g.
					// fw_4.1.0-3.tgz gives fw_4.1.0-3, which assumes a four-character extension
					// such as .tgz.
					string folder = fInfo.FileName.Remove(fInfo.FileName.Length - 4);
					string absoluteFileName = fInfo.FileName;
					FtpWebRequest ftpWebRequest;

					// The folder is made once: after a PathnameCreated reply later packages skip
					// this block, while any other reply makes the next package repeat it.
					if (!firmwareFolderCreated)
					{
						var bob = new Uri($"ftp://{decoder.MonitorConfig.IPAddress.ToString()}/{folder}");

						// remove existing firmware files
						try
						{
							// Clears earlier copies so the directory creation and upload start
							// fresh; failures are ignored, e.g. on a first update when nothing is
							// there yet.
							RemoveFirmwareFilesFromDecoder(decoder, firmwareInfo);
						}
						catch (Exception) { }

						using (var response = await BuildMakeDirectoryRequest(decoder, bob).GetResponseAsync() as FtpWebResponse)
						{
							if (response.StatusCode == FtpStatusCode.PathnameCreated)
							{
								firmwareFolderCreated = true;
							}
						}
					}

					// upload file
					ftpWebRequest = WebRequest.Create(new Uri($"ftp://{decoder.MonitorConfig.IPAddress.ToString()}/{folder}/{absoluteFileName}")) as FtpWebRequest;

					ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
					ftpWebRequest.EnableSsl = decoder.UsesFtps;
					ftpWebRequest.UseBinary = true;
					// Active mode without keep-alive, so each upload uses its own control
					// connection that closes afterwards.
					ftpWebRequest.UsePassive = false;
					ftpWebRequest.KeepAlive = false;
					ftpWebRequest.Credentials = new NetworkCredential("phoenix", decoder.GetFtpPassword());

					using (var fs = File.OpenRead(Path.Combine(_tombstoneFirmwareLocation, fInfo.FileName)))
					{
						// The whole package is read into memory and then written in a single call.
						byte[] buffer = new byte[fs.Length];
						fs.Read(buffer, 0, buffer.Length);
						using (var requestStream = await ftpWebRequest.GetRequestStreamAsync())
						{
							await requestStream.WriteAsync(buffer, 0, buffer.Length);
							await requestStream.FlushAsync();
						};
					}
				}
			}
			catch (Exception ex)
			{
				// Wraps any failure here, including the package count check, with an "Upload
				// update failed:" prefix.
				throw new DecoderOperationException("Upload update failed: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Deletes each valid package file from its folder on the decoder, then removes only the
		/// folder of the last package tried. Delete errors are swallowed, but a failed directory
		/// removal throws to the caller.
		/// </summary>
		private void RemoveFirmwareFilesFromDecoder(Decoder decoder, IList<FirmwareInfo> firmwareInfo)
		{
			if (firmwareInfo != null)
			{
				string folderToDelete = string.Empty;
				string fileToDelete = string.Empty;

				try
				{
					foreach (var info in firmwareInfo)
					{
						// Entries with no name, extension or parsed version are skipped.
						if (!string.IsNullOrEmpty(info.FileName)
							&& !string.IsNullOrEmpty(info.Extension)
							&& info.Version != null)
						{
							folderToDelete = info.FileName.Remove(info.FileName.Length - 4);
							fileToDelete = info.FileName;
							var request = (FtpWebRequest)WebRequest.Create(new Uri($"ftp://{decoder.MonitorConfig.IPAddress.ToString()}/{folderToDelete}/{fileToDelete}"));
							request.Method = WebRequestMethods.Ftp.DeleteFile;
							request.EnableSsl = decoder.UsesFtps;
							request.Credentials = new NetworkCredential("phoenix", decoder.GetFtpPassword());

							using (var response = (FtpWebResponse)request.GetResponse())
							{
								if (response.StatusCode != FtpStatusCode.FileActionOK)
								{
									throw new DecoderOperationException("Unable to delete " + fileToDelete + " from decoder");
								}
							}
						}
					}
				}
				catch (Exception) { }

				// Runs only when at least one package was tried, so the folder name is known.
				if (!string.IsNullOrEmpty(folderToDelete) && !string.IsNullOrEmpty(fileToDelete))
				{
					var request = (FtpWebRequest)WebRequest.Create(new Uri($"ftp://{decoder.MonitorConfig.IPAddress.ToString()}/{folderToDelete}"));
					request.Method = WebRequestMethods.Ftp.RemoveDirectory;
					request.EnableSsl = decoder.UsesFtps;
					request.Credentials = new NetworkCredential("phoenix", decoder.GetFtpPassword());

					using (var response = (FtpWebResponse)request.GetResponse())
					{
						if (response.StatusCode != FtpStatusCode.FileActionOK)
						{
							throw new DecoderOperationException("Unable to remove directory " + folderToDelete + " from decoder");
						}
					}
				}
			}
		}
	}
}
