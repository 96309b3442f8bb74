/*
 * Runs audio stream operations against the decoder interface by queuing each one on a task loop,
 * and keeps a map from model id to each audio model it has added. The public methods return the
 * loop's task for their queued action. Inside those actions, AudioAddCore and AudioDeleteCore
 * change both the decoder and the map. RestoreAudio and DeleteUnknownAudio compare the map's
 * handles with the handle list in the decoder's status. The constructor starts the loop, each
 * executed task is logged with its timing, and Dispose detaches from the loop and disposes it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Log;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.DecoderTasks;
using Dranetia.Phoenix.UI.Tucson.Core.Models;
using Dranetia.Phoenix.UI.Tucson.Exceptions;
using Dranetia.Phoenix.UI.Tucson.Extensions;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
  public class AudioDecoder : IDisposable
  {
    readonly ITombstoneAudioInterface _tombstoneAudioInterface;
    readonly ITaskLoop<NamedTask> _taskLoop;
    /// <summary>
    /// Keyed by model id. An entry is added on a model's first successful add, removed when it is
    /// deleted with removeModel true, and cleared by RemoveAllAudio when the decoder reports at
    /// least one handle.
    /// </summary>
    internal readonly ConcurrentDictionary<int, AudioModel> _knownAudio;

    /// <summary>
    /// Uses a new TaskLoop for this decoder.
    /// </summary>
    public AudioDecoder(ITombstoneAudioInterface tombstoneAudioInterface, ILogger logger)
      : this(tombstoneAudioInterface, logger, new TaskLoop<NamedTask>())
    {
    }

    /// <summary>
    /// Only the decoder interface is null-checked. A null task loop fails with a
    /// NullReferenceException when the handler is attached below, and a null logger fails at the
    /// first log call.
    /// </summary>
    public AudioDecoder(ITombstoneAudioInterface tombstoneAudioInterface, ILogger logger, ITaskLoop<NamedTask> taskLoop)
    {
      if (tombstoneAudioInterface == null)
      {
        throw new ArgumentNullException();
      }

      Logger = logger;
      _knownAudio = new ConcurrentDictionary<int, AudioModel>();
      _tombstoneAudioInterface = tombstoneAudioInterface;

      _taskLoop = taskLoop;
      _taskLoop.TaskExecuted += TaskLoop_TaskExecuted;
      _taskLoop.Start();
    }

    ILogger Logger { get; }

    public Task AudioAdd(AudioModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException(nameof(model));
      }
      // A null LastPlayParameter is passed on unchanged and fails inside the queued action when
      // AudioAddCore reads its Speed.
      return AudioAdd(model, model.LastPlayParameter);
    }

    public Task AudioAdd(AudioModel model, PlayParameter playParameter)
    {
      if (model == null)
      {
        throw new ArgumentNullException(nameof(model));
      }

      // The model id becomes the task's related id, so the executed-task log line names the
      // stream.
      return AddTask(() => AudioAddCore(model, playParameter), model.Id);
    }

    public Task AudioDelete(AudioModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException(nameof(model));
      }

      // The API spec states that no data will be retained about the model - so flag that it has no recovery data.
      model.RecoveryData.StreamRecoveryState = StreamRecoveryState.Unrecoverable;
      // removeModel is true, so the model leaves the map and is not brought back by RestoreAudio.
      return AddTask(() => AudioDeleteCore(model, true), model.Id);
    }

    public Task DeleteAdd(AudioModel model, PlayParameter playParameter)
    {
      if (model == null)
      {
        throw new ArgumentNullException(nameof(model));
      }

      return AddTask(
        () =>
        {
          // The model stays in the map, so the add that follows reuses the same entry. If the
          // delete rethrows, the add does not run. If the model is not known, the delete returns
          // early and the add still runs.
          AudioDeleteCore(model, false);

          // With no parameter given, the last one stored by AudioAddCore is replayed.
          var parameterToUse = playParameter ?? model.LastPlayParameter;
          AudioAddCore(model, parameterToUse);
        },
        model.Id);
    }

    /// <summary>
    /// When no status is passed, it is fetched inside the task, and a failed fetch is logged and
    /// ends the action. An empty handle list leaves the map as it is. Each failed delete is logged
    /// and the loop moves on to the next handle.
    /// </summary>
    public Task RemoveAllAudio(AudioStatus audioStatus = null)
    {
      return AddTask(
        () =>
        {
          if (audioStatus == null)
          {
            try
            {
              audioStatus = _tombstoneAudioInterface.GetStatus();
            }
            catch (DecoderResponseException ex)
            {
              Logger.Exception(ex);
              //nothing we can do at this point
              return;
            }
          }

          if (audioStatus.HandleList.Count > 0)
          {
            _knownAudio.Clear();

            foreach (var handle in audioStatus.HandleList)
            {
              try
              {
                _tombstoneAudioInterface.AudioDelete(handle);
              }
              catch (DecoderResponseException e)
              {
                Logger.Exception($"Exception while trying to delete. Handle={handle}, " +
                  $"{nameof(DecoderResponseStatus)} = {e.ResponseStatus}.", e);
              }
            }
          }
        });
    }

    /// <summary>
    /// The queued action writes the status into the captured local variable. GetResult in the
    /// continuation rethrows any failure from that action, so a failed fetch gives a faulted task
    /// instead of a null result.
    /// </summary>
    public Task<AudioStatus> GetStatus()
    {
      AudioStatus status = null;

      return AddTask(
        () =>
        {
          status = _tombstoneAudioInterface.GetStatus();
          Logger.Debug("Getting audio status.");
        })
        .ContinueWith(getTask =>
        {
          getTask.GetAwaiter().GetResult();
          return status;
        });
    }

    /// <summary>
    /// Streams still in the map are only reported in the log. They are not deleted from the
    /// decoder.
    /// </summary>
    public void Dispose()
    {
      if (_knownAudio.Count > 0)
      {
        Logger.Warn($"Audio decoder left {_knownAudio.Count} remaining audio streams.");
      }

      _taskLoop.TaskExecuted -= TaskLoop_TaskExecuted;
      _taskLoop.Dispose();
    }
    /// <summary>
    /// Deletes any audio handles which we are unaware of
    /// </summary>
    /// <param name="audioStatus"></param>
    /// <returns></returns>
    internal Task DeleteUnknownAudio(AudioStatus audioStatus = null)
    {
      // The status fetch here is not guarded, so a failing GetStatus ends the action with that
      // exception. For example, with decoder handles {1,2,3} and a known handle {2}, handles 1 and
      // 3 are deleted.
      return AddTask(() =>
      {
        if (audioStatus == null)
        {
          audioStatus = _tombstoneAudioInterface.GetStatus();
        }

        // The query is deferred and is evaluated when the loop below enumerates it.
        var knownAudio = _knownAudio.Values.Select(model => model.Handle);
        var unknownAudioHandles = audioStatus.HandleList.Except(knownAudio);

        foreach (var unknownHandle in unknownAudioHandles)
        {
          Logger.Debug($"Deleting unknown audio {unknownHandle}.");
          try
          {
            _tombstoneAudioInterface.AudioDelete(unknownHandle);
          }
          catch (DecoderResponseException e)
          {
            Logger.Exception($"Exception while trying to delete unknown audio. Handle={unknownHandle}, " +
              $"{nameof(DecoderResponseStatus)} = {e.ResponseStatus}.", e);
          }
        }
      });
    }

    /// <summary>
    /// Re-adds each known model whose handle is missing from the decoder's status, using its stored
    /// play parameter, and AudioAddCore gives it a new handle. It does nothing when the map is
    /// empty, and in that case no status is fetched. A failed re-add is logged and the loop
    /// continues.
    /// </summary>
    internal Task RestoreAudio(AudioStatus audioStatus = null)
    {
      return AddTask(
        () =>
        {
          if (_knownAudio.Count == 0)
          {
            return;
          }

          if (audioStatus == null)
          {
            audioStatus = _tombstoneAudioInterface.GetStatus();
          }

          foreach (var audio in _knownAudio.Values)
          {
            if (!audioStatus.HandleList.Contains(audio.Handle))
            {
              try
              {
                AudioAddCore(audio, audio.LastPlayParameter);
              }
              catch (DecoderResponseException e)
              {
                Logger.Exception($"Exception while trying to restore audio {audio}, " +
                  $"{nameof(DecoderResponseStatus)} = {e.ResponseStatus}.", e);
              }
            }
          }
        });
    }

    internal AudioModel GetAudioModelByHandle(uint handle)
    {
      // Gets the key of the first entry whose handle matches, then looks the model up again by
      // that key.
      var key = _knownAudio.FirstOrDefault(kvp => kvp.Value.Handle == handle).Key;
      _knownAudio.TryGetValue(key, out AudioModel model);
      return model;
    }

    /// <summary>
    /// Only normal speed is sent to the decoder. For example, speed 2.0 logs and returns, leaving
    /// the handle, the stored parameter, IsPlaying and the map unchanged.
    /// </summary>
    protected virtual void AudioAddCore(AudioModel model, PlayParameter playParameter)
    {
      Logger.Debug($"Adding audio, {model.Id}-{playParameter}  {model.Uri}.");

      if (playParameter.Speed != 1.0)
      {
        Logger.Debug($"Audio not added, speed={playParameter.Speed}.");
        return;
      }

      // True for any RTSP model or any non-live parameter. A live stream on any other protocol
      // gives false.
      var tranMode = (model.Protocol == ProtocolType.RTSP) || !playParameter.IsLive();

      // This stored parameter is what RestoreAudio and the single-argument AudioAdd replay. It is
      // saved before the decoder call, so it is updated even if that call throws.
      model.LastPlayParameter = playParameter.MakeCopy();
      // If this call throws, the handle, the map and IsPlaying keep their earlier values.
      model.Handle = _tombstoneAudioInterface.AudioAdd(model.Uri, playParameter.ConvertToPlayState(), tranMode);

      if (!_knownAudio.ContainsKey(model.Id))
      {
        // Add mapping only once.
        _knownAudio.AddOrUpdate(model.Id, model, (k, v) => model);
      }

      model.IsPlaying = true;
    }

    /// <summary>
    /// Returns early for models that are not in the map. An InvalidValue response is logged and
    /// treated as deleted. Any other response is logged and rethrown, which skips the removal
    /// below, so the model stays mapped.
    /// </summary>
    protected virtual void AudioDeleteCore(AudioModel model, bool removeModel)
    {
      if (!_knownAudio.ContainsKey(model.Id))
      {
        Logger.Debug($"Cannot delete audio {model}. It is not in the list of known audio.");
        return;
      }

      Logger.Debug($"Deleting audio, {model} - Remove Model={removeModel}.");

      try
      {
        _tombstoneAudioInterface.AudioDelete(model.Handle);
      }
      catch (DecoderResponseException e)
      {
        Logger.Exception($"AudioDelete for {model} failed with: ", e);
        if (e.ResponseStatus != DecoderResponseStatus.InvalidValue)
        {
          throw;
        }
      }

      if (removeModel)
      {
        // Remove from the mapping list.
        model.IsPlaying = false;
        _knownAudio.TryRemove(model.Id, out var _);
      }
    }

    /// <summary>
    /// Wraps the action in a NamedTask with a new token source and the related id as a string, or
    /// null when there is none. CallerMemberName names the task after the public method that called
    /// this, such as "AudioAdd".
    /// </summary>
    protected Task AddTask(Action action, int? relatedId = null, [CallerMemberName] string name = "Unspecified")
    {
      return AddTask(
        action,
        (a, n) => new NamedTask(
          action: a,
          taskName: n,
          tokenSource: new CancellationTokenSource(),
          relatedId: relatedId?.ToString()), name);
    }

    /// <summary>
    /// Lets a caller supply its own NamedTask builder. The loop's returned task is what the public
    /// methods hand back.
    /// </summary>
    protected Task AddTask(Action action, Func<Action, string, NamedTask> taskBuilder, [CallerMemberName] string name = "Unspecified")
    {
      var namedTask = taskBuilder(action, name);

      return _taskLoop.AddTask(namedTask);
    }

    void TaskLoop_TaskExecuted(object sender, TaskExecutedEventArgs<NamedTask> e)
    {
      var namedTask = e.ExecutedTask;
      // For example: "AudioAdd for 7 to the audio decoder lived <age> took <duration>."
      var returnMessage = namedTask.Name + " for " + namedTask.RelatedId + " to the audio decoder " + $"lived {namedTask.Age} took {e.Duration}.";
      Logger.Debug(returnMessage);
    }
  }
}
