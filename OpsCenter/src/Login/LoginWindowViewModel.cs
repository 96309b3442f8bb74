/*
 * View model for the login window that only holds the login manager passed to its constructor;
 * code outside the class cannot replace that reference.
 */
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Login
{
    public class LoginWindowViewModel : SeViewModelBase
    {
        public LoginWindowViewModel(ILoginManager loginManager) 
        {
            LoginManager = loginManager;
        }
        
        public ILoginManager LoginManager { get; private set; }        
    }
}
