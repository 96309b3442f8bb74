/*
 * Login for shared display mode, plus a reset of the user-initiated-logoff flag.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Login
{
    public interface ISharedDisplayLoginService
    {
        Task AttemptLogin();
        void ResetDidUserInitiateLogoff();
    }
}
