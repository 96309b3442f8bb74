using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace CustomBundleUI.Core.IPC
{
	/// <summary>
	/// T must be a fixed-layout struct because it is copied byte for byte into the mapped view at
	/// offset zero.
	/// </summary>
	public class SharedMemory <T> : IDisposable where T : struct
	{
		// Guid mem id prefixed with Global\ for system-wide access rights
		// Used to create a named mutex readily accessible by any process accessing the SharedMemory
		private const string MemId = "Global\\{6955efb0-9eba-4d7a-9cce-8022adf0dfdc}";

		#region Members -----------------------------------------------------------------------------------------------------
		private int _size;
		private string _name;
		private Mutex _mutex;
		private bool _isOpen;
		private MemoryMappedFile _mmf;
		private MemoryMappedFileSecurity _security;
		private MemoryMappedViewAccessor _accessor;
		#endregion Members


		#region Constructors ------------------------------------------------------------------------------------------------
		public SharedMemory (string name, int size)
		{
			_name = name;
			_size = size;
			_isOpen = false;
		}
		#endregion Constructors

		#region Public Properties -------------------------------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the contained data.
		/// </summary>
		/// <remarks>
		/// Uses a system mutex to verify exclusive access ensuring synchronous opertaion.
		/// </remarks>
		public T? Data
		{
			// Throws if Open has not succeeded, since the mutex is only created there.
			get	{
				_mutex.WaitOne ();

				try	{
					if (!_isOpen)					
						throw new InvalidOperationException ("Must open SharedMemory before using it");

					// Any failure, including a closed instance, yields null rather than an
					// exception to the caller.
					var data = new T ();
					_accessor.Read (0, out data);
					return data;
				}
				catch (Exception) {
					// do not let exceptions propogate through interprocess calls
					return null;
				}
				finally {	
					_mutex.ReleaseMutex ();
				}
			}
			set	{
				// Unlike the getter, failures here propagate to the caller after the mutex is
				// released.
				_mutex.WaitOne ();

				try {
					if (!_isOpen)					
						throw new InvalidOperationException ("Must open SharedMemory before using it");

					// A null value leaves the shared contents unchanged.
					if (value != null) {
						var data = value.Value;
						_accessor.Write (0, ref data);
					}
				}
				finally {	
					_mutex.ReleaseMutex ();
				}
			}
		}
		#endregion Public Properties

		#region Operations --------------------------------------------------------------------------------------------------
		public bool Open ()
		{
			try
			{
				// Repeat calls are harmless and keep the existing handles.
				if (_isOpen) 
					return true;

				_security = new MemoryMappedFileSecurity ();
				var mutexSecurity = new MutexSecurity ();
				SecurityIdentifier currentUserSid;
				using (var identity = WindowsIdentity.GetCurrent ()) {
					currentUserSid = identity.User;
				}
				// The current user, administrators and the local system account each get full
				// control, so elevated and non-elevated installer processes can open the same map.
				var sids = new[] {
					currentUserSid,
					new SecurityIdentifier (WellKnownSidType.BuiltinAdministratorsSid, null),
					new SecurityIdentifier (WellKnownSidType.LocalSystemSid, null)
				};
				foreach (var sid in sids) {
					var allowRule =
						new AccessRule <MemoryMappedFileRights> (
							sid, 
							MemoryMappedFileRights.FullControl, 
							AccessControlType.Allow);
					_security.AddAccessRule (allowRule);
					mutexSecurity.AddAccessRule (new MutexAccessRule (sid, MutexRights.FullControl, AccessControlType.Allow));
				}
					
				// .NET memory mapped file usage opposes Microsoft documented best practive for cross-process shared memory, however,
				// it creates the file map in kernel memory to reduce the chances of Pagefile space capacity. 
				// See http://msdn.microsoft.com/en-us/library/dd997372.aspx#sharing_data
				_mmf = MemoryMappedFile.CreateOrOpen (
					_name,
					_size, 
					MemoryMappedFileAccess.ReadWrite,
					MemoryMappedFileOptions.DelayAllocatePages, 
					_security,
					HandleInheritability.Inheritable);

				// Get a view of the memory for the life time of the memory mapped file.
				_accessor = _mmf.CreateViewAccessor (0, _size, MemoryMappedFileAccess.ReadWrite);

				// One mutex name is shared by every instance regardless of the map name, so all
				// shared memory access is serialized together.
				bool createdNew;
				_mutex = new Mutex (false, MemId, out createdNew, mutexSecurity);

				_isOpen = true;
				return true;
			}
			catch (Exception)	{
				// Any failure leaves the instance closed, and Data will then throw on first use.
				return false;
			}
		}
		#endregion Operations

		/// <inheritdoc />
		public void Dispose ()
		{
			// Nothing is released if Open never succeeded.
			if (_isOpen) {
				_mmf.Dispose ();
				_accessor.Dispose ();
				_mutex.Dispose ();
				_isOpen = false;
			}
		}
	}
}
