/*
 * Turns an X509 certificate into bindable display fields. LoadCertificate copies the certificate
 * into an X509Certificate2 and splits its subject and issuer distinguished names into key/value
 * pairs. It copies CN, O and OU into the IssuedTo and Issuer models, then fills the validity
 * dates, version, thumbprint and serial number. IsCertificateParsed records the outcome. Nothing
 * is read until LoadCertificate runs, so callers must invoke it after construction; calling it
 * again re-reads the same certificate.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public class CertDetailsViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Held as given and parsed only by LoadCertificate; it may be null, in which case loading
        /// reports false.
        /// </summary>
        private readonly X509Certificate _certificate;
        /// <summary>
        /// Null while loading or when no certificate was supplied, true after a full parse, and
        /// false after an exception.
        /// </summary>
        private bool? _isCertificateParsed;
        private int _version;
        private DateTime _beginsOn;
        private DateTime _expiresOn;
        private string _thumbprint;
        private string _serialNumber;
        /// <summary>
        /// SetPersonalDetails fills the Issuer and IssuedTo instances in place rather than
        /// replacing them, so their setters do not run during loading.
        /// </summary>
        private DrareDorUserModel _issuer = new DrareDorUserModel();
        public DrareDorUserModel _issuedTo = new DrareDorUserModel();

        private const string EMAIL_CODE = "E";
        /// <summary>
        /// These keys must match the attribute names in the distinguished-name string, because the
        /// dictionary compares them case-sensitively; SetPersonalDetails reads CN, O and OU.
        /// </summary>
        private const string COMMON_NAME_CODE = "CN";
        private const string ORGANIZATION_CODE = "O";
        private const string ORGANIZATION_UNIT_CODE = "OU";
        private const string LOCATION_CODE = "L";
        private const string STATE_CODE = "S";
        private const string COUNTRY_CODE = "C";

        public CertDetailsViewModel(X509Certificate certificate)
        {
            _certificate = certificate;
        }
        public bool? IsCertificateParsed
        {
            get { return _isCertificateParsed; }
            set { Set(ref _isCertificateParsed, value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { Set(ref _serialNumber, value); }
        }

        public int Version
        {
            get { return _version; }
            set { Set(ref _version, value); }
        }
        public DateTime BeginsOn
        {
            get { return _beginsOn; }
            set { Set(ref _beginsOn, value); }
        }
        public DateTime ExpiresOn
        {
            get { return _expiresOn; }
            set { Set(ref _expiresOn, value); }
        }
        public string Thumbprint
        {
            get { return _thumbprint; }
            set { Set(ref _thumbprint, value); }
        }
        public DrareDorUserModel Issuer
        {
            get { return _issuer; }
            set { Set(ref _issuer, value); }
        }
        public DrareDorUserModel IssuedTo
        {
            get { return _issuedTo; }
            set { Set(ref _issuedTo, value); }
        }

        /// <summary>
        /// This method is to load the certificate
        /// </summary>
        /// <returns></returns>
        public bool LoadCertificate()
        {
            bool result = true;
            // Reset first so a reload shows the in-progress state; if the certificate is null, the
            // method returns false with this still null.
            IsCertificateParsed = null;
            try
            {
                if(_certificate == null)
                {
                    return false;
                }
                // An unreadable certificate throws here and lands in the catch below.
                var certificate = new X509Certificate2(_certificate);
                if (certificate == null)
                {
                    return false;
                }
                SetPersonalDetails(IssuedTo, certificate.Subject);
                SetPersonalDetails(Issuer, certificate.Issuer);
                BeginsOn = certificate.NotBefore;
                ExpiresOn = certificate.NotAfter;
                Version = certificate.Version;
                Thumbprint = certificate.Thumbprint;
                SerialNumber = certificate.SerialNumber;
                IsCertificateParsed = true;
            }
            catch (Exception e)
            {
                // Any parse failure ends up here and reports false.
                Log.DebugException($"Exception occurred while loading the certificate.", e);
                IsCertificateParsed = false;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// This method is to set the personal details
        /// </summary>
        /// <param name="userDetails"></param>
        /// <param name="detailsString"></param>
        private void SetPersonalDetails(DrareDorUserModel userDetails, string detailsString)
        {
            var details = GetPersonalDetails(detailsString);
            var commonName = string.Empty;
            // A missing attribute leaves the property null, because TryGetValue writes default
            // over the empty initial value.
            details.TryGetValue(COMMON_NAME_CODE, out commonName);
            userDetails.CommonName = commonName;
            var organization = string.Empty;
            details.TryGetValue(ORGANIZATION_CODE, out organization);
            userDetails.Organization = organization;
            var organizationUnit = string.Empty;
            details.TryGetValue(ORGANIZATION_UNIT_CODE, out organizationUnit);
            userDetails.OrganizationalUnit = organizationUnit;
        }

        /// <summary>
        /// This method converts a personal details string to dictionary
        /// </summary>
        /// <param name="detailsString"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetPersonalDetails(string detailsString)
        {
            // Splits on ',' then '='. For example, "CN=cam01, O=Acme" gives {CN: cam01, O: Acme}.
            // A repeated key keeps its first value. A piece without '=' belongs to the previous value,
            // a quoted one such as O="Acme, Inc", whose quotes are dropped.
            var result = new Dictionary<string, string>();
            // Reached only through LoadCertificate, whose catch turns any exception here into a
            // false result.
            var keyValuePairs = detailsString.Split(',');
            string lastKey = null;
            foreach (var keyValuePair in keyValuePairs)
            {
                // The limit of two keeps any later '=' signs in the value, so "CN=a=b" gives key
                // CN and value a=b.
                var values = keyValuePair.Split(new[] { '=' }, 2);
                if (values.Length < 2)
                {
                    if (lastKey != null)
                    {
                        // Quotes are trimmed only when a continuation is appended, so a quoted
                        // value without a comma, such as O="Acme", keeps its quotes.
                        result[lastKey] = (result[lastKey] + "," + keyValuePair.TrimEnd()).Trim('"');
                    }
                    continue;
                }
                // Trimming removes the space after each comma, so " O" matches the O code.
                var key = values[0].Trim();
                // After a repeated key lastKey is null, so that key's continuation pieces are
                // dropped as well.
                lastKey = result.ContainsKey(key) ? null : key;
                if (lastKey != null)
                {
                    result.Add(key, values[1].Trim());
                }
            }
            return result;
        }
        
    }
}
