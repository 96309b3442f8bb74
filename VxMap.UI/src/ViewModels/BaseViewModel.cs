using System.Windows;
using Common.Logging;
using Common.Schedulers;
using Common.ViewModel;
using Dranetia.Phoenix.Common;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using VxMap.UI.Infrastructure;

namespace VxMap.UI.ViewModels
{
    /// <summary>
    ///  This is the base view model. Anything that is not being hosted in native WPF windows
    ///  should derive from this view model
    /// </summary>
    public abstract class BaseViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Instance of the appModel is automatically injected
        /// </summary>
        [Dependency]
        public IApplicationModel AppModel { get; set; }

        /// <summary>
        /// Instance of schedulers are automatically injected
        /// </summary>
        [Dependency]
        public ISchedulers Schedulers { get; set; }

        /// <summary>
        /// Instance of logger is automatically injected
        /// </summary>
        [Dependency]
        public ILogger Logger { get; set; }

        /// <summary>
        /// Properties marked Dependency are set by Unity after construction, so they are still null
        /// inside derived constructors.
        /// </summary>
        protected BaseViewModel()
        {
            
        }
    }
}
