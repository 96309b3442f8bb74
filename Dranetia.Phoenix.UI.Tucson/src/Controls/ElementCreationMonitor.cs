using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
	/// <summary>
	/// Similar to <see cref="WindowCreationMonitor" />, but for back-end elements. The callee will be notified when a
	/// window is created for the element the source object represents. This class allows WPF components on different
	/// threads to interact with back-end elements which were created on other threads.
	/// </summary>
	public class ElementCreationMonitor : ICreationMonitor<IElement>, IHaveElement, IDisposable
	{
		/// <summary>
		/// May be null; every use goes through the null-conditional operator.
		/// </summary>
		private readonly IMemoryManager _memoryManager;

		private readonly TaskCompletionSource<IElement> _windowCreated;

		private readonly System.Threading.CancellationTokenSource _createdPollCancellation;

		private string _memoryManagerRegistrationKey;

		/// <summary>
		/// Weak reference to the created element
		/// </summary>
		private WeakReference<IElement> _createdItem;


		/// <summary>
		/// Public consumption event for knowing when the element of interest was created
		/// </summary>
		public event EventHandler<CreatedEventArgs<IElement>> Created;


		/// <summary>A monitor whose element no memory manager tracks (the export player).</summary>
		public ElementCreationMonitor() : this(null)
		{
		}

		/// <summary>
		/// Creates an instance of this class
		/// </summary>
		/// <param name="memoryManager">Optional memory manager to use to track instances of this class</param>
		public ElementCreationMonitor(IMemoryManager memoryManager)
		{
			_memoryManager = memoryManager;
			// Completes once when the video window handle appears; it is never cancelled or
			// faulted, so awaiters may wait forever if the handle stays zero.
			_windowCreated = new TaskCompletionSource<IElement>();
			_createdPollCancellation = new System.Threading.CancellationTokenSource();

			SyncRoot = new object();
		}


		/// <summary>
		/// To be called by the object that handles the element creation
		/// </summary>
		/// <param name="createdElement">The element that was created</param>
		/// <exception cref="InvalidOperationException">This method can only be called once</exception>
		public void OnCreated(IElement createdElement)
		{
			lock (SyncRoot)
			{
				// A second call throws, even with the same element; only Dispose resets this flag.
				if (IsCreated)
				{
					throw new InvalidOperationException("Element can only be created once.");
				}

				IsCreated = true;
				CreatedItem = createdElement;

				// Register this with the memory manager. When an app wants to 
				// release memory, we can be informed to clean things up
				_memoryManagerRegistrationKey = _memoryManager?.Register(this);
				// Raised while holding SyncRoot, so handlers run under the lock and block other
				// callers of OnCreated.
				Created?.Invoke(this, new CreatedEventArgs<IElement>(createdElement));

				Task.Run(async () =>
				{
					try
					{
						while (!_createdPollCancellation.IsCancellationRequested)
						{
							// Polls every 100 ms because no event for window creation is available
							// here; it stops once the handle is non-zero or Dispose cancels.
							if (createdElement.Video.VideoWindowHandle != IntPtr.Zero)
							{
								_windowCreated.TrySetResult(createdElement);
								return;
							}

							await Task.Delay(100);
						}
					}
					catch (NullReferenceException)
					{
						// A null Video or element also completes the task, so awaiters are
						// released instead of waiting forever.
						_windowCreated.TrySetResult(createdElement);
					}
				});
			}
		}


		#region IDisposable Members

		/// <summary>
		/// For our memory manager. The idea here is that we hold on to the created 
		/// element. When the system requests that we release memory, we won't need 
		/// to hold onto that reference any more. The actual teardown of rendering will 
		/// cause the video window(s) to be closed, releasing the UI objects
		/// </summary>
		public void Dispose()
		{
			// Stop polling for window creation in Task.Run()
			_createdPollCancellation.Cancel();

			// Only the weak reference is dropped; it does not stop the element itself.
			CreatedItem = null;
			IsCreated = false;
			// Unregister gets null when no memory manager was registered, since the key then stays
			// null.
			_memoryManager?.Unregister(_memoryManagerRegistrationKey);
		}

		#endregion


		#region ICreationMonitor Members


		/// <summary>
		/// Determines whether or not the element has been created
		/// </summary>
		public bool IsCreated { get; private set; }

		/// <summary>
		/// Gets the element that was created, or null if the element was not created yet
		/// </summary>
		public IElement CreatedItem
		{
			get
			{
				return GetCreatedItem();
			}
			private set
			{
				if (value != null)
				{
					// Held weakly so this monitor never keeps the element alive; CreatedItem can
					// turn null later even while IsCreated is true.
					_createdItem = new WeakReference<IElement>(value);
				}
				else
				{
					_createdItem = null;
				}
			}
		}

		/// <summary>
		/// Provides a means for external code to synchronize their operations with
		/// this object
		/// </summary>
		/// <remarks>
		/// Useful for checking <see cref="IsCreated"/> before adding subscribers
		/// that would call <see cref="OnCreated"/>. That method could invoke
		/// at a time when the subscribers has not finished executing, and thus they
		/// would not receive the created notification.
		/// </remarks>
		public object SyncRoot { get; }

		#endregion

		#region IHaveElement Members

		IElement IHaveElement.Element =>
			GetCreatedItem();

		public Task<IElement> WindowCreatedTask =>
			_windowCreated.Task;

		// No immediate need for ID since this will
		// be used in the context of playback
		int IHaveElement.ID => -1;

		#endregion IHaveElement Members

		private IElement GetCreatedItem()
		{
			IElement item = null;
			if (_createdItem?.TryGetTarget(out item) ?? false)
			{
				return item;
			}

			return null;
		}


		public override string ToString()
		{
			return $"IsCreated={IsCreated}, CreatedItem={CreatedItem}";
		}
	}
}
