/*
 * Builds lists of ResultFormatSetting paragraphs that report per-device outcomes of adding devices
 * and of running commands. GetAddDeviceFailureMessage sorts failed responses into three groups by
 * ErrorField and adds one titled paragraph for each group that is not empty.
 * GetCommandFailureMessages builds up to three paragraphs: unsupported devices, failed devices
 * with their messages, and succeeded devices. Device ids are turned into display names through the
 * device list manager's MasterList, falling back to the id itself. The warning and success icons
 * are loaded once in the constructor and shared by every paragraph.
 */
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    public class ResultFormatter
    {
        private readonly IAppResourceHelper _iconHelper;
        private readonly IDeviceListManager _devicemgr;

        /// <summary>
        /// Resource keys passed to GetImage in the constructor.
        /// </summary>
        private const string WarningIcon = "Warning26x24WarnAImage";
        private const string SuccessIcon = "CheckCircle16x16StatusAImage";

        private readonly ImageSource _warningIcon;
        private const double WARNING_ICON_SIZE = 26;

        private readonly ImageSource _successIcon;
        private const double SUCCESS_ICON_SIZE = 16;

        /// <summary>
        /// Maps each ErrorField group to a delegate that returns its header, so the PhoenixStrings
        /// text is read each time a header is built. The keys also define which ErrorField values
        /// count as special. Referencing the constants declared below works because const values
        /// are fixed at compile time.
        /// </summary>
        private readonly Dictionary<string, Func<string>> _addDeviceResponseTypes = new Dictionary<string, Func<string>>()
        {
            { COMMON, () => GetAddDeviceFailureDefaultHeaderMessage()},
            { DATA_STORAGE_ID, () => GetAddDeviceRecorderAssignmentFailureTitleMessage() },
            { AUTO_COMMISSION, () => GetAddDeviceCommissionFailureTitleMessage() },
        };

        private const string DATA_STORAGE_ID = "data_storage_id";
        private const string AUTO_COMMISSION = "auto_commission";
        private const string COMMON = "common";

        public ResultFormatter(IDeviceListManager deviceListManager, IAppResourceHelper appResourceHelper)
        {
            _devicemgr = deviceListManager;
            _iconHelper = appResourceHelper;

            _warningIcon = _iconHelper.GetImage(WarningIcon);
            _successIcon = _iconHelper.GetImage(SuccessIcon);
        }

        public IList<ResultFormatSetting> GetAddDeviceFailureMessage(IList<KeyValuePair<string, ServiceResponse>> deviceResponses, string systemName, bool syncMasterList = true, string recorderName = null)
        {
            // A null ErrorField is turned into an empty string, which keeps such failures in the
            // general group. Example: A fails with null ErrorField, B fails with "auto_commission"
            // and C succeeds; this gives general [A], commission [B], recorder [], so two
            // paragraphs result and C appears in none.
            IList<KeyValuePair<string, ServiceResponse>> failedDevices = deviceResponses.Where(response => !response.Value.IsSuccess && !_addDeviceResponseTypes.Keys.Contains(response.Value.ErrorField ?? string.Empty)).ToList();
            IList<KeyValuePair<string, ServiceResponse>> failedAutocommissionDevices = deviceResponses.Where(response => !response.Value.IsSuccess && AUTO_COMMISSION.Equals(response.Value.ErrorField)).ToList();
            IList<KeyValuePair<string, ServiceResponse>> failedRecorderAssignmentDevices = deviceResponses.Where(response => !response.Value.IsSuccess && (DATA_STORAGE_ID.Equals(response.Value.ErrorField))).ToList();

            IList<ResultFormatSetting> paragraphs = new List<ResultFormatSetting>();

            // Paragraph order is fixed: general failures, then commissioning, then recorder
            // assignment. The recorder paragraph emphasizes recorderName, while the other two
            // emphasize systemName.
            GenerateAddDeviceFailureMessage(paragraphs, failedDevices, systemName, syncMasterList);
            GenerateAddDeviceCommissionFailureMessage(paragraphs, failedAutocommissionDevices, systemName, syncMasterList);
            GenerateAddDeviceRecorderAssignFailureMessage(paragraphs, failedRecorderAssignmentDevices, recorderName, syncMasterList);

            return paragraphs;
        }

        /// <summary>
        /// Adds nothing for an empty group, so the result list can be empty when every device
        /// succeeded.
        /// </summary>
        private void GenerateAddDeviceCommissionFailureMessage(IList<ResultFormatSetting> paragraphs, IList<KeyValuePair<string, ServiceResponse>> deviceResponses, string titleEmphasis, bool syncDeviceListManager = true)
        {
            if (!deviceResponses.Any())
            {
                return;
            }

            ResultFormatSetting message = GenerateParagraphDetails(deviceResponses, AUTO_COMMISSION, titleEmphasis, syncDeviceListManager);
            paragraphs.Add(message);
        }

        /// <summary>
        /// Same as the commissioning case, but titled with the recorder-assignment header.
        /// </summary>
        private void GenerateAddDeviceRecorderAssignFailureMessage(IList<ResultFormatSetting> paragraphs, IList<KeyValuePair<string, ServiceResponse>> deviceResponses, string titleEmphasis, bool syncDeviceListManager = true)
        {
            if (!deviceResponses.Any())
            {
                return;
            }

            ResultFormatSetting message = GenerateParagraphDetails(deviceResponses, DATA_STORAGE_ID, titleEmphasis, syncDeviceListManager);
            paragraphs.Add(message);
        }

        private void GenerateAddDeviceFailureMessage(IList<ResultFormatSetting> paragraphs, IList<KeyValuePair<string, ServiceResponse>> deviceResponses, string titleEmphasis, bool syncDeviceListManager = true)
        {
            if (!deviceResponses.Any())
            {
                return;
            }

            ResultFormatSetting message = GenerateParagraphDetails(deviceResponses, COMMON, titleEmphasis, syncDeviceListManager);
            paragraphs.Add(message);
        }

        /// <summary>
        /// The header comes from the group key, and each failed device becomes one bullet.
        /// </summary>
        private ResultFormatSetting GenerateParagraphDetails(IList<KeyValuePair<string, ServiceResponse>> deviceResponses, string failureMessageKey, string titleEmphasis, bool syncDeviceListManager)
        {
            return new ResultFormatSetting()
            {
                HeaderText = GetAddDeviceFailureTitleMessage(failureMessageKey),
                HeaderTextEmphasis = titleEmphasis,
                BulletedText = GetDeviceMessage(deviceResponses, syncDeviceListManager)
            };
        }

        /// <summary>
        /// The three callers in this class pass only keys present in the dictionary.
        /// </summary>
        private string GetAddDeviceFailureTitleMessage(string key)
        {
            _addDeviceResponseTypes.TryGetValue(key, out Func<string> value);
            return value();
        }

        /// <summary>
        /// Each bullet is the name, a space, a newline, a space, then the response message.
        /// Example: id "d1" listed as "Lobby" with message "Timeout" gives "Lobby \n Timeout". When
        /// syncDeviceListManager is false, the raw id is shown and MasterList is not read.
        /// </summary>
        private IList<string> GetDeviceMessage(IList<KeyValuePair<string, ServiceResponse>> deviceResponses, bool syncDeviceListManager)
        {
            IList<string> message = new List<string>();
            deviceResponses.ForEach(deviceDetails =>
            {
                string deviceName = deviceDetails.Key;
                if (syncDeviceListManager)
                {
                    deviceName = GetDeviceName(deviceDetails.Key) ?? deviceDetails.Key;
                }
                message.Add(deviceName + " " + Environment.NewLine + " " + deviceDetails.Value.Message);
            });
            return message;
        }

        /// <summary>
        /// Does a linear search of MasterList for the first DeviceID equal to deviceId. It returns
        /// the id unchanged when there is no match or when the matched name is null, empty or
        /// whitespace.
        /// </summary>
        public string GetDeviceName(string deviceId)
        {
            DrareDorDeviceModel device = _devicemgr.MasterList.FirstOrDefault(model => model.DeviceID.Equals(deviceId));
            if (string.IsNullOrWhiteSpace(device?.Name))
            {
                return deviceId;
            }

            return device.Name;
        }

        private static string GetAddDeviceRecorderAssignmentFailureTitleMessage()
        {
            return PhoenixStrings.AddDeviceFailureMapRecorderMessageSubTitle;
        }

        private static string GetAddDeviceCommissionFailureTitleMessage()
        {
            return PhoenixStrings.AddDeviceCommissionFailureMessageSubTitle;
        }

        private static string GetAddDeviceFailureDefaultHeaderMessage()
        {
            return PhoenixStrings.AddDeviceFailureMessageSubTitle;
        }

        /// <summary>
        /// Example: responses A failed and B succeeded, with unsupported [C], give three
        /// paragraphs: C with the warning icon, A with its message, and B with the success icon.
        /// Empty responses and no unsupported devices give an empty list.
        /// </summary>
        public IList<ResultFormatSetting> GetCommandFailureMessages(string commandName, IList<KeyValuePair<string, ServiceResponse>> responses, List<string> unSupportedDevices = null)
        {
            List<ResultFormatSetting> paragraphs = new List<ResultFormatSetting>();
            List<string> unSupportedDevicesList = new List<string>();
            // A null or empty unsupported list adds no paragraph.
            if (((unSupportedDevices?.Count) ?? 0) > 0)
            {
                unSupportedDevicesList.AddRange(unSupportedDevices.Select(device => GetDeviceName(device)));
                paragraphs.Add(GetParagraphWithEmphasisTextOnly(string.Format(PhoenixStrings.CommandUnSupportedSubHeader, commandName), string.Empty, _warningIcon, WARNING_ICON_SIZE, unSupportedDevicesList));
            }

            // Clearing here is safe because the unsupported paragraph already copied each name
            // into its SubResults. The same list then collects the succeeded names.
            unSupportedDevicesList.Clear();
            if (responses.Any(response => !response.Value.IsSuccess))
            {
                // One paragraph covers all failures, and the CommandFailedMessage footer is added
                // only here.
                paragraphs.Add(GetFailedParagraph(string.Format(PhoenixStrings.CommandPartiallyFailedSubHeader, commandName), PhoenixStrings.CommandFailedMessage, responses));
            }

            if (responses.Any(response => response.Value.IsSuccess))
            {
                unSupportedDevicesList.AddRange(responses.Where(device => device.Value.IsSuccess).Select(device => GetDeviceName(device.Key)));
                paragraphs.Add(GetParagraphWithEmphasisTextOnly(
                    string.Format(PhoenixStrings.CommandPartiallySucceededSubHeader, commandName),
                    string.Empty,
                    _successIcon,
                    SUCCESS_ICON_SIZE,
                    unSupportedDevicesList));
            }
            return paragraphs;
        }

        /// <summary>
        /// The parent paragraph keeps empty bullets. Each failed response adds a sub-result whose
        /// emphasis is the device name and whose single bullet is the response message. Succeeded
        /// responses are skipped.
        /// </summary>
        private ResultFormatSetting GetFailedParagraph(string headerText, string footerMessage, IList<KeyValuePair<string, ServiceResponse>> responses)
        {
            var paragraph = new ResultFormatSetting()
            {
                HeaderText = headerText,
                FooterMessage = footerMessage,
                SubResults = new List<ResultFormatSetting>(),
                HeaderIcon = _warningIcon,
                HeaderIconSize = WARNING_ICON_SIZE,
                BulletedText = new List<string>(),
                HeaderTextEmphasis = string.Empty,
            };

            foreach (KeyValuePair<string, ServiceResponse> failedResponse in responses.Where(response => !response.Value.IsSuccess))
            {
                paragraph.SubResults.Add(new ResultFormatSetting()
                {
                    HeaderTextEmphasis = GetDeviceName(failedResponse.Key),
                    BulletedText = new List<string>() { failedResponse.Value.Message }
                });
            }

            return paragraph;
        }

        /// <summary>
        /// Each text becomes a sub-result that sets only HeaderTextEmphasis, and no bullets are
        /// added. The caller's list is read only during this call.
        /// </summary>
        private ResultFormatSetting GetParagraphWithEmphasisTextOnly(string headerText, string footerMessage, ImageSource icon, double headerIconSize, List<string> emphasisTexts)
        {
            var paragraph = new ResultFormatSetting()
            {
                HeaderText = headerText,
                FooterMessage = footerMessage,
                SubResults = new List<ResultFormatSetting>(),
                HeaderIcon = icon,
                HeaderIconSize = headerIconSize,
                BulletedText = new List<string>(),
                HeaderTextEmphasis = string.Empty,
            };

            foreach (string emphasisText in emphasisTexts)
            {
                paragraph.SubResults.Add(new ResultFormatSetting()
                {
                    HeaderTextEmphasis = emphasisText
                });
            }

            return paragraph;
        }
    }
}
