/*
 * Runs file exports through TombstoneInterface and routes decoder callbacks to the receiver
 * registered for each export. Add starts an export and maps the returned process handle to its
 * receiver. Every callback first checks that the handle is in that map and that the instance is
 * not disposed, ignoring it otherwise. File I/O and stream errors become user-facing strings,
 * video events become out-of-data or end-of-stream notifications, and timestamps go to a shared
 * TimestampProvider. Dispose deletes every remaining export before shutting the provider down.
 */
using System;
using System.Collections.Concurrent;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using elnoVex;
using elnoVex.Errors;
using elnoVex.utils;
using StreamError = elnoVex.Errors.StreamError;
using Dranetia.Phoenix.UI.Tucson.Extensions;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	public class ExportDecoder : IDisposable, IExportTo
	{
		private readonly TombstoneInterface _tombstoneInterface;
		private readonly TombstoneResponseTranslator _responseTranslator;

		private bool _disposed;
		/// <summary>
		/// Maps each export process handle to the receiver of its events; membership decides which
		/// callbacks this instance acts on.
		/// </summary>
		private readonly ConcurrentDictionary<uint, IReceiveExportMessages> _handles = new ConcurrentDictionary<uint, IReceiveExportMessages>();

		public ExportDecoder(TombstoneInterface tombstoneInterface)
		{
			_tombstoneInterface = tombstoneInterface ?? throw new ArgumentNullException(nameof(tombstoneInterface));

			_responseTranslator = new TombstoneResponseTranslator();
			TimestampProvider = new TimestampProvider();
		}

		public ITimestampProvider TimestampProvider { get; }

		public uint Add(string inputFile, string outputFile, IReceiveExportMessages receiver)
		{
			if (_disposed) { throw new ObjectDisposedException(nameof(ExportDecoder)); }
			// A failed status throws DecoderResponseException before any handle is recorded.
			var response = _tombstoneInterface.ExportAdd(inputFile, outputFile);
			ThrowIfResponseIsNotSuccessful(response.Result);

			// If the handle is already mapped, TryAdd keeps the existing receiver, and the handle
			// is still returned.
			_handles.TryAdd(response.NewProcessHandle.Value, receiver);

			return response.NewProcessHandle.Value;
		}

		public void Delete(uint handle)
		{
			// Handles not started here are ignored, as is every handle after disposal.
			if (!OwnsHandle(handle))
			{
				return;
			}

			_tombstoneInterface.ExportDelete(handle);
			// The mapping is removed only after ExportDelete returns, so if that call throws the
			// handle stays owned.
			_handles.TryRemove(handle, out _);
		}

		public bool OwnsHandle(uint handle)
		{
			return !_disposed && _handles.ContainsKey(handle);
		}

		public void OnVxdFileIOError(uint handle, FileIOError error)
		{
			if (!OwnsHandle(handle)) { return; }
			_handles[handle].OnError(TranslateError(error.ErrorCode));
		}

		public void OnVideoEvent(VideoEvent eventType, uint handle)
		{
			if (!OwnsHandle(handle)) { return; }
			var receiver = _handles[handle];

			// Out of data is reported through OnOut; event types other than the two checked are
			// ignored.
			if (eventType == VideoEvent.OUT_OF_DATA)
			{
				receiver.OnOut();
			}
			// Unless we're generating single-frame output (i.e. JPEG images), we'll end up here.
			else if (eventType == VideoEvent.END_OF_STREAM)
			{
				receiver.OnEndOfStream();
			}
		}

		public void OnTimestamp(uint handle, long timeInMs)
		{
			if (!OwnsHandle(handle)) { return; }
			// The handle is cast to int to key the StreamTime.
			TimestampProvider.Push(new StreamTime((int)handle, timeInMs));
		}

		private static string TranslateError(FILEIO_ERROR_CODE errorCode)
		{
			switch (errorCode)
			{
				case FILEIO_ERROR_CODE.OPEN_FAILURE:
					return PhoenixStrings.FileIOErrorOpenForWrite;
				case FILEIO_ERROR_CODE.READ_FAILURE:
					return PhoenixStrings.FileIOErrorRead;
				case FILEIO_ERROR_CODE.SEEK_FAILURE:
					return PhoenixStrings.FileIOErrorSeek;
				case FILEIO_ERROR_CODE.INSUFFICIENT_PERMISSION:
					return PhoenixStrings.FileIOErrorNotAllowed;
				case FILEIO_ERROR_CODE.OUT_OF_SPACE:
					return PhoenixStrings.FileIOErrorNoSpace;
				// WRITE_FAILURE and everything undefined.
				default:
					return PhoenixStrings.FileIOErrorWrite;
			}
		}

		private void ThrowIfResponseIsNotSuccessful(Status result)
		{
			if (result.IsSuccess()) { return; }
			throw new DecoderResponseException(_responseTranslator.Translate(result));
		}

		public void Dispose()
		{
			// Handles are deleted before _disposed is set because Delete goes through OwnsHandle,
			// which refuses every handle once disposed.
			foreach (var handle in _handles.Keys)
			{
				Delete(handle);
			}
			_disposed = true;
			TimestampProvider.Dispose();
		}

		/// <summary>
		/// The message and error value are not used; the receiver gets a generic unknown-error
		/// string.
		/// </summary>
		public void OnVxdError(string message, VxdError data, uint handle)
		{
			SendErrorToReceiver(handle, PhoenixStrings.UnknownError);
		}

		public void OnVxdStreamError(uint handle, StreamError error)
		{
			SendErrorToReceiver(handle, PhoenixStrings.BadStreamDataErrorMessage);
		}

		private void SendErrorToReceiver(uint handle, string userFriendlyErrorMessage)
		{
			if (!OwnsHandle(handle)) { return; }
			_handles[handle].OnError(userFriendlyErrorMessage);
		}
	}
}
