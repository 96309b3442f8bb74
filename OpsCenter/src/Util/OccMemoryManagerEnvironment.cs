/*
 * Groups a controller factory and three window-related components into one object, each passed to
 * the constructor and exposed as a read-only property, so they can be handed on as a single value.
 */
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Util
{
    public class OccMemoryManagerEnvironment
    {
        /// <summary>
        /// No argument is checked, so a null passed here stays null in its property.
        /// </summary>
        public OccMemoryManagerEnvironment(ITucsonControllerFactory tucsonControllerFactory,
            IWindowComponent windowComponent,
            IWindowZIndexComponent windowZIndexComponent,
            ITabWindowComponent tabWindowComponent)
        {
            TucsonControllerFactory = tucsonControllerFactory;
            WindowComponent = windowComponent;
            WindowZIndexComponent = windowZIndexComponent;
            TabWindowComponent = tabWindowComponent;
        }

        public ITucsonControllerFactory TucsonControllerFactory { get; }

        public IWindowComponent WindowComponent { get; }

        public IWindowZIndexComponent WindowZIndexComponent { get; }

        public ITabWindowComponent TabWindowComponent { get; }
    }
}
