using System;
using System.Net;
using System.IO;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    ///     Class that obtains the current system log off of a decoder.
    /// </summary>
    public class DecoderLogDownload
    {
        private readonly Decoder _decoder;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="decoder"></param>
        public DecoderLogDownload(Decoder decoder)
        {
            _decoder = decoder;
        }

        /// <summary>
        ///     Gets the decoder system log compresses it and gets it and places it in the directory specified
        /// </summary>
        /// <param name="localDestinationPath"></param>
        public async System.Threading.Tasks.Task GetZippedDecoderLog(string localDestinationPath)
        {
            var pathToLog = await _decoder.GetSysLog();
            // A null or empty path means the decoder produced no log, so nothing is downloaded or
            // deleted and no file is written.
            if (String.IsNullOrEmpty(pathToLog)) return;
            
            // just get the file name from dec
            var remoteFile = Path.GetFileName(pathToLog);
            var host = _decoder.MonitorConfig.IPAddress.ToString();
            var localFile = $"{localDestinationPath}\\{host}.log.gz";
            // Delete runs only if Download succeeded, so the remote log is not removed without a
            // local copy; a failed download is logged and the other decoders' logs are still fetched.
            if (!Download(host, remoteFile, localFile)) return;
            delete(host, remoteFile);
        }
    
        /// <summary>
        ///     Downloade the file via FTP from the sytem
        /// </summary>
        /// <param name="host"></param>
        /// <param name="remoteFile"></param>
        /// <param name="localFile"></param>
        public bool Download(string host, string remoteFile, string localFile)
        {
            FileStream outputStream = null;
            Stream ftpStream = null;
            FtpWebResponse response = null;
            try
            {
                var request = (FtpWebRequest) WebRequest.Create("ftp://" + host + "/" + remoteFile);
                // FTPS is chosen per decoder; both requests must use the same setting or the
                // server may refuse the login.
                request.EnableSsl = _decoder.UsesFtps;
                request.Credentials = new NetworkCredential("phoenix", _decoder.GetFtpPassword());
                // Binary mode keeps the gzip bytes unchanged; ASCII mode could alter line endings
                // and corrupt the archive.
                request.UseBinary = true;
                request.UsePassive = true;
                request.KeepAlive = true;
                request.Method = WebRequestMethods.Ftp.DownloadFile;
                response = (FtpWebResponse) request.GetResponse();
                ftpStream = response.GetResponseStream();
                // FileMode.Create truncates an existing file, so a failed read part-way leaves a
                // partial file behind.
                outputStream = new FileStream(localFile, FileMode.Create);

                int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                int count = ftpStream.Read(buffer, 0, bufferSize);
                // A read of zero marks the end of the stream; the loop copies 2048 bytes at most
                // per pass.
                while (count > 0)
                {
                    outputStream.Write(buffer, 0, count);
                    count = ftpStream.Read(buffer, 0, bufferSize);
                }
                return true;
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                return false;
            }
            finally
            {
                // Closed in reverse order of opening; the response is closed last so the data
                // connection is released after the stream.
                outputStream?.Close();
                ftpStream?.Close();
                response?.Close();
            }
        }


        /// <summary>
        ///     Deletes the file once it has been downloaded
        /// </summary>
        /// <param name="host">Decode ip address</param>
        /// <param name="deleteFile">Name of file on the decoder</param>
        public void delete(string host, string deleteFile)
        {
            FtpWebResponse response = null;
            try
            {
                var request = (FtpWebRequest)WebRequest.Create($"ftp://{host}/{deleteFile}");
                request.EnableSsl = _decoder.UsesFtps;
                request.Credentials = new NetworkCredential("phoenix", _decoder.GetFtpPassword());
                request.UseBinary = true;
                request.UsePassive = true;
                request.KeepAlive = true;
                request.Method = WebRequestMethods.Ftp.DeleteFile;

                response = (FtpWebResponse)request.GetResponse();
                // Any status other than FileActionOK is logged as a failed delete, not raised.
                if (response.StatusCode != FtpStatusCode.FileActionOK)
                {
                    Log.DebugFormat2("Could not delete file {0} from {1}", deleteFile, host);
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            finally
            {
                response?.Close();
            }
        }
    }
}
