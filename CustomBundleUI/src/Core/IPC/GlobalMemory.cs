using System;
using System.Runtime.InteropServices;

namespace CustomBundleUI.Core.IPC
{
	/// <summary>
	/// Helper for wrapping product versions and upgradable state into a persistable value 
	/// </summary>
	public class UpgradeStateWrapper
	{
		/// <summary>
		/// Construct from an UpgradeState object directly, e.g., copy constructor usage, or when already know
		/// the state to use.
		/// </summary>
		/// <param name="state"></param>
		public UpgradeStateWrapper (UpgradeState state)
		{
			State = state;
		}

		/// <summary>
		/// Construct from a service-provided InstallationInfo object.
		/// </summary>
		/// <param name="installInfo"></param>
		public UpgradeStateWrapper (InstallationInfo installInfo)
		{
			// A missing product leaves its four fields at zero.
			var ocVersion = installInfo.GetOpsCenterVersion ();
			var tbVersion = installInfo.GetVxToolboxVersion ();
			var psVersion = installInfo.GetVxProServerVersion ();

			var nextState = new UpgradeState ();
			if (ocVersion != null) {
				nextState.OpsCenterMajor = ocVersion.Major;
				nextState.OpsCenterMinor = ocVersion.Minor;
				// Version.Build is stored as Patch and Revision as Build; the properties below map
				// them back the same way.
				nextState.OpsCenterPatch = ocVersion.Build;
				nextState.OpsCenterBuild = ocVersion.Revision;
			}
			if (psVersion != null) {
				nextState.ProServerMajor = psVersion.Major;
				nextState.ProServerMinor = psVersion.Minor;
				nextState.ProServerPatch = psVersion.Build;
				nextState.ProServerBuild = psVersion.Revision;
			}
			if (tbVersion != null) {
				nextState.ToolboxMajor = tbVersion.Major;
				nextState.ToolboxMinor = tbVersion.Minor;
				nextState.ToolboxPatch = tbVersion.Build;
				nextState.ToolboxBuild = tbVersion.Revision;		
			}
			// Set even when no product is installed, telling a read-back state apart from a zeroed
			// block.
			nextState.HasData = true;
			State = nextState;
		}

		/// <summary>
		/// Returns a copy of the state struct
		/// </summary>
		public UpgradeState State { get; private set; }

		private static Version MakeVersion (int major, int minor, int patch, int build)
		{
			if (patch < 0)
				return new Version (major, minor);
			if (build < 0)
				return new Version (major, minor, patch);
			return new Version (major, minor, patch, build);
		}

		/// <summary>
		/// Gets the Ops Center version built from the stored state.
		/// </summary>
		public Version OpsCenterVersion
		{
			get { 
				return MakeVersion(
					State.OpsCenterMajor,
					State.OpsCenterMinor,
					State.OpsCenterPatch,
					State.OpsCenterBuild);
			}
		}

		/// <summary>
		/// Gets the Pro Server version built from the stored state.
		/// </summary>
		public Version ProServerVersion
		{
			get { 
				return MakeVersion(
					State.ProServerMajor,
					State.ProServerMinor,
					State.ProServerPatch,
					State.ProServerBuild);
			}
		}

		/// <summary>
		/// Gets the Toolbox version built from the stored state.
		/// </summary>
		public Version ToolboxVersion
		{
			get			{
				return MakeVersion(
					State.ToolboxMajor,
					State.ToolboxMinor,
					State.ToolboxPatch,
					State.ToolboxBuild);
			}
		}
	}

	/// <summary>
	/// IPC structure used for persisting in memory state between the custom UI cleanup. It can be referenced
	/// directly by itself as an unmarshalled type to provide all the same information, with additional calculations from products versions
	/// provided by a introspective service call to the msi. The UpgradeStateWrapper can be instantiated from this type and 
	/// vice versa for this reason it does not expose address but it by value - copy constructible.
	/// </summary>
	[StructLayout (LayoutKind.Sequential, Pack = 1)]
	public struct UpgradeState
	{
		/// <summary>
		/// Pack 1 fixes the byte layout so every process reading the shared block sees the same
		/// field offsets; reordering or adding fields changes it for all readers.
		/// </summary>
		public bool HasData;
		public int OpsCenterMajor;
		public int OpsCenterMinor;
		public int OpsCenterPatch;
		public int OpsCenterBuild;

		public int ProServerMajor;
		public int ProServerMinor;
		public int ProServerPatch;
		public int ProServerBuild;

		public int ToolboxMajor;
		public int ToolboxMinor;
		public int ToolboxPatch;
		public int ToolboxBuild;
	}
}
