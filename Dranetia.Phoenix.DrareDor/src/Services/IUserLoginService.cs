using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Login;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Handle User's login procesing. Manages user's authtoken
    /// </summary>
    public interface IUserLoginService
    {
        /// <summary>
        /// Return True if user is logged in
        /// </summary>
        bool IsUserLoggedIn { get; }

        /// <summary>
        /// Return true if a workstation account has been created
        /// </summary>
        bool IsWorkstationAccountCreated { get; }

        /// <summary>
        /// Indicates if the insecure server warning was successfully passed
        /// </summary>
        bool InsecureServerWarningResult { get; }

        /// <summary>
        /// Login user
        /// </summary>
        Task Login(UserModel userInfo, string password);

        /// <summary>
        /// Login a default user
        /// </summary>
        Task<WorkstationDefaultLoginStatus> DefaultLogin();

        /// <summary>
        /// Logout user
        /// </summary>
        void Logout(ICloseable window);

        /// <summary>
        /// Takes no arguments, so the caller cannot say which failure occurred; logout and an
        /// unavailable server share one path.
        /// </summary>
        void HandleLogoutOrUnavailableException();

        /// <summary>
        /// Token for the logged-in session; PasswordChanged replaces it, so read it per call rather
        /// than caching it.
        /// </summary>
        string AuthToken { get; }

        UserModel CurrentUserInfo { get; }

        ConfigurationModel CurrentConfiguration { get; }

        /// <summary>
        /// Receives the new token after a password change, so the session continues without a fresh
        /// login.
        /// </summary>
        void PasswordChanged(string newAuthToken);

        /// <summary>
        /// Attempts to login with current credentials.
        /// If login fails with credentials, it will prompt the login view
        /// </summary>
        void AttemptLoginAndStartApplication();

        /// <summary>
        /// Takes only a GrpcException, so failures of any other type reach the caller instead.
        /// </summary>
        void HandleLogingRPCException(GrpcException ex);

        /// <summary>
        /// Check to see if a workstation account is present
        /// </summary>
        void CheckWorkstationAccountStatus();

        /// <summary>
        /// Returns PasswordChangeResultType, whose ALREADY_EXISTS lets the caller tell a duplicate
        /// account apart from a plain failure.
        /// </summary>
        Task<PasswordChangeResultType> CreateWorkstationAccount(string password);

        void ResetWorkstationAccountStatus();

        /// <summary>
        /// The certificate checks below are keyed by server address.
        /// </summary>
        void InitSystemsCertificateCheck();
        void RefreshCertification(string serverAddress);
        void AddOrUpdateCertificateCheck(SystemModel system, string serverAddress, bool warnOnInsecureCertificate);
        /// <summary>
        /// serverAddress defaults to null, so a call with no argument passes null as the address.
        /// </summary>
        void RemoveCertificateCheck(string serverAddress = null);
    }
}
