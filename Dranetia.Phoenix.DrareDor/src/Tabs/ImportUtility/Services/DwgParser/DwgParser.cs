/*
 * Reads the first six bytes of a DWG file as text and maps that version id to a DwgVersion value.
 * It returns Unknown when the file is missing, cannot be read or carries an id outside the six
 * listed. GetVersion does the file work synchronously and wraps the result in a completed task, so
 * awaiting it never yields. TranslateVersionId is the pure lookup it calls.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.DrareDor.Tabs.ImportUtility.Services.DwgParser
{
    internal class DwgParser : IDwgParser
    {
        #region Constants

        /// <summary>
        /// Six-character ids expected at the start of the file; exactly six bytes are read to
        /// compare against them.
        /// </summary>
        private const string V2000 = "AC1015";
        private const string V2004 = "AC1018";
        private const string V2007 = "AC1021";
        private const string V2010 = "AC1024";
        private const string V2013 = "AC1027";
        private const string V2018 = "AC1032";

        #endregion

        #region Constructors

        public DwgParser()
        {
        }

        #endregion

        #region Public Methods

        public Task<DwgVersion> GetVersion(string dwgPath)
        {
            DwgVersion version = DwgVersion.Unknown;

            try
            {
                if (File.Exists(dwgPath) == true)
                {
                    using (FileStream fs = File.OpenRead(dwgPath))
                    {
                        fs.Seek(0, SeekOrigin.Begin);
                        byte[] buffer = new byte[6];
                        // A file shorter than six bytes leaves zero bytes in the buffer, so the
                        // decoded string matches no id and maps to Unknown.
                        fs.Read(buffer, 0, buffer.Length);
                        string versionId = Encoding.UTF8.GetString(buffer);
                        version = TranslateVersionId(versionId);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, and the caller then receives Unknown.
                Log.Error("Threw while querying a dwg file for its version", e);
            }

            return Task.FromResult(version);
        }
        #endregion

        #region Methods

        private DwgVersion TranslateVersionId(string versionId)
        {
            DwgVersion version = DwgVersion.Unknown;
            if (string.IsNullOrWhiteSpace(versionId))
            {
                return version;
            }

            // An unmatched id falls through, since there is no default case, and keeps Unknown.
            switch (versionId)
            {
                case V2000:
                    version = DwgVersion.V2000;
                    break;

                case V2004:
                    version = DwgVersion.V2004;
                    break;

                case V2007:
                    version = DwgVersion.V2007;
                    break;

                case V2010:
                    version = DwgVersion.V2010;
                    break;

                case V2013:
                    version = DwgVersion.V2013;
                    break;

                case V2018:
                    version = DwgVersion.V2018;
                    break;
            }

            return version;
        }
        #endregion
    }
}
