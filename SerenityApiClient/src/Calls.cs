/*
 * Connects to a Serenity system, checks that the signed-in user may act as an administrator, and
 * checks whether the system's support (SUP) licensing is current. Authenticate builds the client,
 * then fetches the system and then its license, caching each one in a field. CheckSUP reads those
 * cached objects and calls Authenticate itself only when no system is cached yet. Because every
 * fetch uses `??`, once a field is set, later calls reuse it even when they pass different
 * credentials or addresses.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;
using Shared;

namespace SerenityApiClient
{
    public sealed class Calls
    {
        private readonly Logger _logger;
        /// <summary>
        /// Cached connection objects shared by both public methods. Authenticate fills them in
        /// order (client, then system, then license), and CheckSUP reads them.
        /// </summary>
        private ISerSystem _serSystem;
        private ISerenityClient _serenityClient;
        private ISerLicense _serLicense;

        /// <summary>
        /// Sent to the client factory as this caller's client identifier.
        /// </summary>
        private const string CLIENT_ID = "Installer_SUP_Check";

        public Calls(Logger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns true for the "admin" login, for an unlicensed or unconfigured system whose
        /// CanEdit is set, or for a user holding the "administrator" role. Any exception is logged
        /// and turned into false.
        /// </summary>
        public async Task<bool> Authenticate(string username, string password, string ipAddress, string port)
        {
            try
            {
                // Blank input is rejected before any network call is made.
                if(string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(ipAddress) || string.IsNullOrWhiteSpace(port))
                {
                    return false;
                }

                var factory = new SerClientFactory(new Dranetia.Phoenix.Common.Networking.HttpClientFactory(), new SerenitySerializer());

                // Passed to the factory as the accepted server versions, listed newest first.
                var supportedVersions = new[] { "5.2", "5.0", "4.9", "4.8", "4.7" };
                // A non-numeric port makes Convert.ToInt32 throw, which ends in the catch block
                // and returns false.
                _serenityClient = _serenityClient ?? await factory.CreateClientAsync(ipAddress, username, password, Convert.ToInt32(port), false, CLIENT_ID, null, true, "Authenticate", supportedVersions);

                if (_serenityClient == null)
                {
                    return false;
                }

                _logger.Log("Serenity client version is " + _serenityClient.Version);

                _serSystem = _serSystem ?? await _serenityClient.GetSystemAsync(false);

                if (_serSystem == null)
                {
                    return false;
                }

                _serLicense = _serLicense ?? await _serSystem.GetLicenseAsync();

                if (_serLicense == null)
                {
                    _logger.Log("Failed to retrieve license resource");
                    return false;
                }

                // Checks if administrator was used to login
                if (username.Equals("admin"))
                {
                    return true;
                }

                // On a system that is not yet licensed or configured, the edit right on the system
                // decides the result instead of the user's roles.
                var unlicensedOrUnconfigured = await isSystemUnlicensedOrUnconfigured(_serLicense, _serSystem);

                if (unlicensedOrUnconfigured)
                {
                    return _serSystem.CanEdit;
                }

                var user = await _serSystem.GetUserAsync();

                if (user == null)
                {
                    return false;
                }

                var roles = await user.GetRolesAsync();
                // Role names are matched exactly and case-sensitively, so "Administrator" would
                // not match. Null roles give false.
                return roles != null && roles.Any(r => r.Name.Equals("administrator"));
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Unlicensed counts as true and Virtual as false. Physical and any other type go to the
        /// cluster configuration, where any status other than Normal counts as unconfigured. A null
        /// configuration throws, and Authenticate's catch turns that into false.
        /// </summary>
        private async Task<bool> isSystemUnlicensedOrUnconfigured(ISerLicense serLicense, ISerSystem serSystem)
        {
            switch (serLicense.System_Type)
            {
                case Dranetia.Serenity.Enums.SystemType.Unlicensed:
                    return true;
                case Dranetia.Serenity.Enums.SystemType.Virtual:
                    return false;
                case Dranetia.Serenity.Enums.SystemType.Physical:
                default:
                    var config = await serSystem.GetConfigVxClusterAsync();

                    return config.Status != Dranetia.Serenity.Interfaces.VxConfigStatus.Normal;
            }
        }

        /// <summary>
        /// Returns whether support is active. Any exception, including a server version string that
        /// Version cannot parse, is logged and gives false.
        /// </summary>
        public async Task<bool> CheckSUP(string username, string password, string ipAddress, string port)
        {
            try
            {
                //a fresh call will have both resources valued since Authenticate is called on first load, this value may remain null per individual call
                if (_serSystem == null)
                {
                    var auth = await Authenticate(username, password, ipAddress, port);
                    if (!auth) return false;
                }

                var licSup = _serLicense.LicenseSup;

                if (licSup == null)
                {
                    // License.Sup resource does not exist for Serenity versions below 5.2 and is unavailable to unauthorized users on 5.2 and above
                    // Check for existing new install temporary grace period support
                    if (new Version(_serenityClient.Version) >= new Version("5.2")) //Serenity Versions 5.2 and above support the license sup resource
                    {
                        _logger.Log("User is not authorized for License.Sup resource");
                        return false;
                    }
                    else
                    {
                        int sups = 0;
                        // All returns true on an empty feature list, so a license with no features
                        // is treated as an evaluation system.
                        var isEvalSystem = _serLicense.Features.All(
                            feature => feature.ActivationId.Equals("E2-EVAL") ||
                            feature.ActivationId.Equals("P2-EVAL") ||
                            feature.ActivationId.Equals("E2-EVAL-EXT") ||
                            feature.ActivationId.Equals("P2-LITE")
                        );

                        // Adds up Count for features whose name contains "SUP" (case-sensitive)
                        // and that have no expiration or a future one. For example, an active SUP
                        // feature with Count 5 and an expired one with Count 3 give a total of 5,
                        // so the result is true.
                        _serLicense.Features.ForEach(feature =>
                        {
                            if (feature.Name != null && feature.Name.Contains("SUP"))
                            {
                                if (feature.Expiration == null || feature.Expiration > DateTime.UtcNow)
                                {
                                    sups += feature.Count;
                                }
                            }
                        });

                        return sups != 0 || isEvalSystem;

                    }
                }

                //license.sup resource was read or exists, following code is run for supported serenity versions 5.2 and above
                if (new Version(_serenityClient.Version) == new Version("5.2"))
                {
                    var isEvalSystem = _serLicense.Features.All(
                        feature => feature.ActivationId.Equals("E2-EVAL") ||
                        feature.ActivationId.Equals("P2-EVAL") ||
                        feature.ActivationId.Equals("E2-EVAL-EXT") ||
                        feature.ActivationId.Equals("P2-LITE")
                    );

                    if (isEvalSystem)
                        return true;
                }
                // The comparison uses UTC, so Expiration is assumed to be in UTC as well.
                return licSup.Expiration == null || licSup.Expiration > DateTime.UtcNow; // License.Sup has null value for customers that don't have an expiration
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString());
                return false;
            }
        }
    }
}
