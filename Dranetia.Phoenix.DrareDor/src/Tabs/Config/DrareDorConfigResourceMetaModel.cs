/*
 * Edits whether prior field values are visible and saves that choice through an
 * ISerConfigResourceMeta. The constructor snapshots the service's current value and CanEdit into
 * _saved fields and the bound properties together. IsModified compares the bound properties with
 * that snapshot. Save writes only after checking IsConfigurable and IsModified, and it
 * re-snapshots only when the service reports success.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
	public class DrareDorConfigResourceMetaModel : NotifyPropertyChangedBase
	{
		private readonly ISerConfigResourceMeta _serConfigResourceMeta;

		private bool _savedPriorFieldValuesVisible;
		private bool _savedIsConfigurable;

		private bool _priorFieldValuesVisible;
		private bool _isConfigurable;

		public DrareDorConfigResourceMetaModel(ISerConfigResourceMeta serConfigResourceMeta)
		{
			if (serConfigResourceMeta == null)
			{
				throw new ArgumentNullException(nameof(serConfigResourceMeta));
			}

			_serConfigResourceMeta = serConfigResourceMeta;

			SaveState(_serConfigResourceMeta.PriorFieldValuesVisible, _serConfigResourceMeta.CanEdit);
		}

		public async Task<bool> Save()
		{
			// Returns false without touching the service when editing is disabled or nothing
			// differs from the snapshot.
			if (!IsConfigurable || !IsModified())
			{
				return false;
			}

			try
			{
				_serConfigResourceMeta.PriorFieldValuesVisible = PriorFieldValuesVisible;
				var result = await _serConfigResourceMeta.SaveAsync();
				if (result)
				{
					// Re-snapshotting after success makes IsModified false until the next edit.
					SaveState(PriorFieldValuesVisible, IsConfigurable);
				}
				return result;
			}
			catch (Exception exception)
			{
				// Exceptions are logged and turned into a false result, leaving the snapshot as it
				// was.
				Log.WarnException("Failed to update resource meta config", exception);
			}

			return false;
		}

		private void SaveState(bool priorFieldValuesVisible, bool isConfigurable)
		{
			_savedPriorFieldValuesVisible = priorFieldValuesVisible;
			PriorFieldValuesVisible = priorFieldValuesVisible;
			_savedIsConfigurable = isConfigurable;
			IsConfigurable = isConfigurable;
		}

		public bool IsConfigurable
		{
			get => _isConfigurable;
			set => Set(ref _isConfigurable, value);
		}

		public bool IsModified()
		{
			return IsConfigurable != _savedIsConfigurable || PriorFieldValuesVisible != _savedPriorFieldValuesVisible;
		}

		public bool PriorFieldValuesVisible
		{
			get => _priorFieldValuesVisible;
			set => Set(ref _priorFieldValuesVisible, value);
		}
	}
}
