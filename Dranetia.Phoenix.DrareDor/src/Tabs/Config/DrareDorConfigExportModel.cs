/*
 * Edits the export-protection settings and saves them through an ISerConfigExport. The constructor
 * snapshots the starting values into the _saved fields and the editable properties together. The
 * view reports password entry through HasPasswordChangedCommand. IsModified compares the editable
 * values with the snapshot, and IsValid checks that a required password was typed. Save uses both
 * checks before writing to the service, and it re-snapshots only after the service reports
 * success.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
	public class DrareDorConfigExportModel : NotifyPropertyChangedBase
	{
		private readonly ISerConfigExport _serConfigExport;

		/// <summary>
		/// Set once the view reports any password edit; cleared again only by SaveState.
		/// </summary>
		private bool _passwordChanged;

		private bool _savedForceProtect;
		private bool _savedProtect;
		private bool _savedIsConfigurable;

		private bool _shouldMaskPassword;

		private bool _forceProtect;
		private bool _protect;
		private bool _hasPassword;

		public DrareDorConfigExportModel(ISerConfigExport serConfigExport, ISerExports serExports)
		{
			if (serConfigExport == null)
			{
				throw new ArgumentNullException(nameof(serConfigExport));
			}

			if (serExports == null)
			{
				throw new ArgumentNullException(nameof(serExports));
			}

			_serConfigExport = serConfigExport;

			// ForceProtect and CanEdit come from the config export, but Protect comes from
			// serExports.ProtectEnabled.
			SaveState(_serConfigExport.ForceProtect, serExports.ProtectEnabled, _serConfigExport.CanEdit);

			HasPasswordChangedCommand = new RelayCommand<bool>(ExecuteHasPasswordChangedCommand);
		}

		private void ExecuteHasPasswordChangedCommand(bool hasPassword)
		{
			HasPassword = hasPassword;
			_passwordChanged = true;
			// ProtectObscured is computed from _passwordChanged, so the view must be told to
			// re-read it here.
			NotifyPropertyChanged(nameof(ProtectObscured));
		}

		public bool ShouldMaskPassword
		{
			get => _shouldMaskPassword;
			set => Set(ref _shouldMaskPassword, value);
		}

		public RelayCommand<bool> HasPasswordChangedCommand { get; }

		public bool ForceProtect
		{
			get => _forceProtect;
			set => Set(ref _forceProtect, value);
		}

		public bool Protect
		{
			get => _protect;
			set => Set(ref _protect, value);
		}

		public bool HasPassword
		{
			get => _hasPassword;
			private set => Set(ref _hasPassword, value);
		}

		/// <summary>
		/// Shows a fixed mask while protection was on at the last snapshot and no new password has
		/// been typed; otherwise null. For example, with saved Protect true the mask appears until
		/// the first HasPasswordChangedCommand.
		/// </summary>
		public string ProtectObscured
		{
			get
			{
				string obscuredProtect = null;
				if (_savedProtect && !_passwordChanged)
				{
					obscuredProtect = "••••••••";
				}
				return obscuredProtect;
			}
		}

		public bool IsConfigurable { get; set; }

		public bool IsModified()
		{
			// Any password edit counts as a change, even when the three flags match their
			// snapshot.
			return IsConfigurable != _savedIsConfigurable || ForceProtect != _savedForceProtect || Protect != _savedProtect || HasPassword || _passwordChanged;
		}

		public bool IsValid()
		{
			// A password is required only when ForceProtect and Protect are both on, and it must
			// have been typed since the last snapshot.
			return !ForceProtect || !Protect || (HasPassword && _passwordChanged);
		}

		public async Task<bool> Save(string protectPassword)
		{
			// Returns false without calling the service when editing is off, input is invalid or
			// nothing changed.
			if (!IsConfigurable || !IsValid() || !IsModified())
			{
				return false;
			}

			try
			{
				_serConfigExport.ForceProtect = ForceProtect;

				// The password is written only when both flags are on; otherwise only ForceProtect
				// is sent.
				if (ForceProtect && Protect)
				{
					_serConfigExport.Protect = protectPassword;
				}
				var result = await _serConfigExport.SaveAsync();

				if (result)
				{
					SaveState(ForceProtect, Protect, IsConfigurable);
				}

				return result;
			}
			catch (Exception exception)
			{
				// Failures are logged and reported as false, and the snapshot stays unchanged.
				Log.WarnException("Failed to update exports config", exception);
			}
			return false;
		}

		/// <summary>
		/// Sets each snapshot field and its editable property to the same value, so IsModified is
		/// false right after this call.
		/// </summary>
		private void SaveState(bool forceProtect, bool protect, bool isConfigurable)
		{
			_savedForceProtect = forceProtect;
			ForceProtect = forceProtect;

			_savedProtect = protect;
			Protect = protect;
			
			_savedIsConfigurable = isConfigurable;
			IsConfigurable = isConfigurable;

			HasPassword = false;
			_passwordChanged = false;
		}
	}
}
