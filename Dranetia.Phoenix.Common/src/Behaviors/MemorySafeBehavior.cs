namespace Dranetia.Phoenix.Common.Behaviors {
    
    
    /// <summary>
    /// A memory safe behavior class. When subclassing, use the Initialize method to do your behavior setup.
    /// </summary>
    /// <typeparam name="T">The type the behavior is associated with.</typeparam>
    public abstract class MemorySafeBehavior<T> : System.Windows.Interactivity.Behavior<T>
        where T : System.Windows.FrameworkElement {
        
        /// <summary>
        /// Gets a value indicating whether this instance is cleaned up.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is cleaned up; otherwise, <c>false</c>.
        /// </value>
        protected bool IsCleanedUp
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loaded.
        /// </summary>
        protected bool IsLoaded
        {
            get
            {
                return !this.IsCleanedUp;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemorySafeBehavior&lt;T&gt;"/> class.
        /// </summary>
        protected MemorySafeBehavior()
        {
            // Starts in the cleaned-up state so the first InitBehavior registers its handlers.
            this.IsCleanedUp = true;
        }

        /// <summary>
        /// Derived behaviors call the OnSetup method to setup anything they need.
        /// </summary>
        protected abstract void OnSetup();

        /// <summary>
        /// Derived behaviors call their initialize methods after the setup is done to 
        /// attach events.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Derived behaviors call their OnCleanup methods to do the opposite of the Initialize method to detach events.
        /// </summary>
        protected abstract void OnCleanup();

        /// <summary>
        /// Attaches this behavior to the associated object.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.InitBehavior();
        }

        /// <summary>
        /// Initializes the behavior.
        /// </summary>
        protected void InitBehavior()
        {
            // The guard keeps repeated InitBehavior calls from registering Loaded and Unloaded
            // twice.
            if (this.IsCleanedUp)
            {
                this.IsCleanedUp = false;
                // Weak event subscriptions keep the element's events from holding this behavior
                // alive.
                System.Windows.WeakEventManager<T, System.Windows.RoutedEventArgs>.AddHandler(base.AssociatedObject, "Loaded", new System.EventHandler<System.Windows.RoutedEventArgs>(this.AssociatedObjectLoaded));
                System.Windows.WeakEventManager<T, System.Windows.RoutedEventArgs>.AddHandler(base.AssociatedObject, "Unloaded", new System.EventHandler<System.Windows.RoutedEventArgs>(this.AssociatedObjectUnloaded));
            }
        }

        private void AssociatedObjectLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs on every Loaded, so OnSetup and Initialize must tolerate running again after an
            // unload.
            this.OnSetup();
            this.Initialize();
        }

        private void Cleanup()
        {
            // OnCleanup runs at most once per initialization. A later Unloaded or detach is a
            // no-op.
            if (!this.IsCleanedUp)
            {
                this.OnCleanup();
                this.IsCleanedUp = true;
            }
        }

        /// <summary>
        /// Detaches this behavior from its associated object.
        /// </summary>
        protected override void OnDetaching()
        {
            // Cleanup runs before the base detach, while AssociatedObject is still set for
            // OnCleanup to use.
            this.Cleanup();
            base.OnDetaching();
        }

        private void AssociatedObjectUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Cleanup();
        }
    }
}
