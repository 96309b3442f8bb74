using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Alerts.Helpers;
using Dranetia.Phoenix.Common.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Alerts.Models
{
    public class AlertConfigurationModel : SeObservableObject
    {
        private List<SituationTypeSettingsModel> _situationTypes = new List<SituationTypeSettingsModel>();

        #region properties
        public List<SituationTypeSettingsModel> SituationTypes
        {
            get
            {
                return _situationTypes;
            }
            set
            {
                if (_situationTypes != value)
                {
                    _situationTypes = value;
                    NotifyPropertyChanged("SituationTypes");
                }
            }
        }
        #endregion
        #region methods

        /// <summary>
        /// Returns null, not an empty model, when the repository has no situations; callers must
        /// check for it.
        /// </summary>
        public static async Task<AlertConfigurationModel> LoadConfig(ISerRepository repo, IFileIO fileIO)
        {
            IEnumerable<ISerSituation> serSituations = await repo.Events.GetSituations();
            
            if (!serSituations.Any())
            {
                return null;
            }
            
            var configurationModel = new AlertConfigurationModel();

            // Models are added from asynchronous callbacks, so the order of SituationTypes may not
            // follow the order of situations.
            await serSituations.ForEachTask(async situation =>
            {
                var model = await CreateSituationTypeSettingsModel(situation, fileIO);
                configurationModel.SituationTypes.Add(model);
            });

            return configurationModel;
        }

        /// <summary>
        /// Sound is fetched only for situations with AudibleNotify set; any failure is logged and
        /// leaves AudioFile null instead of failing the whole load.
        /// </summary>
        public static async Task<SituationTypeSettingsModel> CreateSituationTypeSettingsModel(ISerSituation situation, IFileIO fileIO)
        {
            SituationTypeSettingsModel situationTypeSettingsModel = new SituationTypeSettingsModel(situation);

            if (situationTypeSettingsModel.AudibleNotify)
            {
                // check the local file against the the SerSituation.
                // Only get the audio if the situation is newer than the file.
                SerByteArray audio = null;
                try
                {
                    //First check if the audio we have is older in terms of its time stamp than the stored audio, if it is older, download it. In this instance, ensureNotNew is true.
                    audio = await situation.GetAudioAsync(null, ensureNotNew: true);

                    if (audio != null)
                    {
                        // The cached file's write time is sent with the second request so the
                        // server can skip resending audio that is not newer.
                        string contentTypeOnDisk = audio.ContentType;
                        DateTime? lastWriteTimeUtcOnDisk = SituationHelper.GetAudioLastWriteTimeUtc(contentTypeOnDisk, situation.SituationType);

                        //Incur another network call to get the latest audio. Do not ensure that the latest version is not new.
                        audio = await situation.GetAudioAsync(lastWriteTimeUtcOnDisk);

                        // An empty byte array means the copy on disk is still current; AudioFile
                        // then points at that copy.
                        if (audio.Bytes.Length > 0)
                        {
                            situationTypeSettingsModel.AudioFile = SituationHelper.SaveAudio(audio.Bytes, audio.ContentType,
                                                                                             situation.SituationType, fileIO);
                        }
                        else
                        {
                            situationTypeSettingsModel.AudioFile = SituationHelper.GetAudioFilePath(contentTypeOnDisk, situation.SituationType);
                        }
                    }

                }
                catch (System.Exception e)
                {
                    Common.Logging.Log.DebugException(e);
                }

            }
            return situationTypeSettingsModel;
        }
        #endregion
    }
}
