/*
 * Controls audio playback of a single loaded source through a decoder obtained lazily from
 * configuration. Loading creates an AudioModel. Play is gated by CanAdd and then either adds the
 * model to the decoder or replaces it with DeleteAdd. Stop, Pause and Mute remove the model from
 * the decoder, and Unmute plays again. Decoder failures are caught and logged with the failing
 * member's name rather than propagated.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.Models;
using Dranetia.Phoenix.UI.Tucson.Exceptions;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	public class AudioPlayer : IAudioPlayer
	{
		private const bool DEFAULT_IS_MUTED = false;
		private AudioDecoder _audioDecoder;
		private readonly ITucsonConfig _tucsonConfig;

		public AudioPlayer(ITucsonConfig config)
		{
			if (config == null)
			{
				throw new ArgumentNullException(nameof(config));
			}

			_tucsonConfig = config;
			IsMuted = DEFAULT_IS_MUTED;
		}

		/// <summary>
		/// A source counts as loaded whenever an AudioModel exists, whether or not it has been
		/// added to the decoder.
		/// </summary>
		public bool IsLoaded => AudioModel != null;

		public AudioModel AudioModel { get; private set; }

		public bool IsMuted { get; private set; }

		public Task LoadNewSource(Uri uri, ProtocolType protocol = ProtocolType.UNKNOWN)
		{
			return LoadNewSource(uri.ToString(), protocol);
		}

		public async Task LoadNewSource(string uri, ProtocolType protocol = ProtocolType.UNKNOWN)
		{
			if (string.IsNullOrWhiteSpace(uri)) { throw new ArgumentException($"{nameof(uri)} must have a value."); }

			// The previous model is removed from the decoder before being replaced, so the decoder
			// is not left holding it.
			await Delete();

			AudioModel = new AudioModel(uri, protocol);
		}

		public Task UnloadSource()
		{
			if (AudioModel == null)
			{
				Log.Debug("Cannot unload source. No source is loaded.");
				return Task.FromResult(new System.Reactive.Unit());
			}

			// ContinueWith runs whether Delete succeeded or faulted, so the model is cleared
			// either way.
			return Delete()
				.ContinueWith((_) =>
				{
					AudioModel = null;
					return null as AudioModel;
				});
		}

		public async Task Mute()
		{
			// Set before deleting, so a Play that arrives meanwhile is refused by CanAdd.
			IsMuted = true;

			try
			{
				await Delete();
			}
			catch (DecoderOperationException e)
			{
				DefaultDecoderErrorHandler(e);
			}
		}

		public async Task Unmute(PlayParameter param)
		{
			// Cleared first because CanAdd inside Play rejects every request while muted.
			IsMuted = false;

			try
			{
				await Play(param);
			}
			catch (DecoderOperationException e)
			{
				DefaultDecoderErrorHandler(e);
			}
		}

		public async Task Play(PlayParameter param)
		{
			if (!CanAdd(param))
			{
				return;
			}

			try
			{
				// A model that is neither playing nor marked Added gets a plain Add; otherwise
				// DeleteAdd replaces what the decoder holds.
				if (!(AudioModel.IsPlaying || AudioModel.AddStatus == AddStatus.Added))
				{
					await Add(param);
				}
				else
				{
					await DeleteAdd(param);
				}
			}
			catch (Exception ex)
			{
				DefaultDecoderErrorHandler(ex);
			}
		}

		public Task Pause()
		{
			return Stop();
		}

		public async Task Stop()
		{
			try
			{
				await Delete();
			}
			catch (DecoderOperationException e)
			{
				DefaultDecoderErrorHandler(e);
			}
		}

		private bool CanAdd(PlayParameter param)
		{
			// Every check runs even after one fails, so each failing reason is logged. Example:
			// unloaded, muted and at speed 2 logs three messages and returns false.
			var canAdd = true;
			if (!IsLoaded)
			{
				Log.Debug("Cannot add audio, player is not loaded.");
				canAdd = false;
			}

			if (IsMuted)
			{
				Log.Debug("Cannot add audio, player is muted.");
				canAdd = false;
			}

			// Audio is added only at exactly normal speed.
			if (param.Speed != 1)
			{
				Log.Debug($"Cannot add audio at the requested speed. {param}.");
				canAdd = false;
			}

			// While playing, a parameter equal to the current one is refused. A different one,
			// such as a new start time, passes and leads to DeleteAdd.
			if (AudioModel?.IsPlaying ?? false)
			{
				if (param.Equals(AudioModel?.LastPlayParameter))
				{
					Log.Debug($@"Cannot re-add audio at the same time, " +
							  $@"current param={AudioModel.LastPlayParameter}, new param={param}.");
					canAdd = false;
				}
			}

			return canAdd;
		}

		private async Task<bool> WaitForAudioDecoder()
		{
			// The decoder is fetched from config and cached, so once it is found later calls skip
			// the wait. The method returns false if config still has none after waiting.
			if (_audioDecoder == null)
			{
				await TaskUtils.WaitOnCondition(3000, 50, () => _tucsonConfig.AudioDecoder != null);
				_audioDecoder = _tucsonConfig.AudioDecoder;
			}

			return _audioDecoder != null;
		}

		private async Task Add(PlayParameter param)
		{
			try
			{
				if (await WaitForAudioDecoder())
				{
					// The status is marked Added before the decoder call, so it stays Added even
					// if the call throws.
					AudioModel.SetAddStatus(AddStatus.Added);
					await _audioDecoder.AudioAdd(AudioModel, param);
				}
			}
			catch (DecoderOperationException ex)
			{
				DefaultDecoderErrorHandler(ex);
			}
		}

		private async Task Delete()
		{
			// No cached decoder means nothing was ever added through this player, so there is
			// nothing to delete.
			if (!IsLoaded || _audioDecoder == null)
			{
				return;
			}

			try
			{
				AudioModel.SetAddStatus(AddStatus.None);
				await _audioDecoder.AudioDelete(AudioModel);
			}
			catch (DecoderOperationException ex)
			{
				DefaultDecoderErrorHandler(ex);
			}
		}

		private async Task DeleteAdd(PlayParameter param)
		{
			if (!IsLoaded || _audioDecoder == null)
			{
				return;
			}

			try
			{
				if (param.Speed != 1d) { return; }
				AudioModel.SetAddStatus(AddStatus.Added);
				await _audioDecoder.DeleteAdd(AudioModel, param);
			}
			catch (DecoderOperationException ex)
			{
				DefaultDecoderErrorHandler(ex);
			}
		}

		/// <summary>
		/// CallerMemberName fills in the calling member, so the log names the operation that
		/// failed.
		/// </summary>
		private void DefaultDecoderErrorHandler(Exception ex, [CallerMemberName] string callerName = "")
		{
			Log.WarnFormat2("{0} failed with exception {1}.", callerName, ex);
		}
	}
}
