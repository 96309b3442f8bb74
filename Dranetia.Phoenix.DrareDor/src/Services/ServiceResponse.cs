/*
 * Holds the outcome of a Serenity call in a form the DrareDor services pass around. It can be
 * copied from a SerenityResponse and can carry a data stream with its file name and save-as
 * filter. It also turns a failed outcome into a user-facing hint for adding a device. The Serenity
 * code is checked first, then the HTTP status, and finally the message text.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Utils;
using System.IO;
using System.Net;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public class ServiceResponse
    {
        /// <summary>
        /// A response built without a SerenityResponse keeps NoContent, which the HTTP overload of
        /// GetDeviceAddFailureHint maps to the toolbox error hint.
        /// </summary>
        public HttpStatusCode HttpCode { get; set; } = HttpStatusCode.NoContent;

        public ServiceResponse()
        {

        }

        public ServiceResponse(SerenityResponse response)
        {
            // A null response leaves every property at its default, including HttpCode as
            // NoContent.
            if(response != null)
            {
                this.SerCode = response.Code;
                this.ErrorField = response.ErrorField;
                this.HttpCode = response.HttpCode;
                this.Message = response.Message;
                this.IsSuccess = response.IsSuccess;
            }
        }

        public SerenityCode SerCode { get; set; }
        public string ErrorField { get; set; }
        public string Message { get; set; }
        public bool IsSuccess { get; set; }
        public Stream ResponseData { get; set; }
        public string ResponseDataFilename { get; set; }
        public string ResponseDataSaveAsFilter { get; set; }
        public string HostId { get; set; }

        /// <summary>
        /// Falls back in three stages, moving on whenever a stage yields an empty string. For
        /// example, an unmapped code with status Conflict gives the conflict hint. An unmapped code
        /// with status OK and message "timeout" gives the system-error format filled with
        /// "timeout". The same code and status with no message gives the toolbox error hint.
        /// </summary>
        public string GetDeviceAddFailureHint()
        {
            string deviceAddStatus = this.GetDeviceAddFailureHint(this.SerCode);
            if (string.IsNullOrEmpty(deviceAddStatus))
            {
                deviceAddStatus = this.GetDeviceAddFailureHint(this.HttpCode);
                if (string.IsNullOrEmpty(deviceAddStatus))
                {
                    if (string.IsNullOrEmpty(this.Message))
                    {
                        deviceAddStatus = PhoenixStrings.DeviceAddStatusVxToolboxError;
                    }
                    else
                    {
                        deviceAddStatus = string.Format(PhoenixStrings.DeviceAddStatusVxSystemError, Message);
                    }
                }
            }
            return deviceAddStatus;
        }

        /// <summary>
        /// Only the duplicated-address code and the two auth codes have hints; any other code
        /// returns empty so the caller tries the HTTP status next.
        /// </summary>
        private string GetDeviceAddFailureHint(SerenityCode responseCode)
        {
            switch (responseCode)
            {
                case SerenityCode.DevicesDuplicatedDeviceAddress:
                    return PhoenixStrings.DeviceAddStatusConflict;
                case SerenityCode.AuthBadCredentials:
                    return PhoenixStrings.DeviceAddStatusUnauthenticated;
                case SerenityCode.AuthUnauthorized:
                    return PhoenixStrings.DeviceAddStatusUnauthorized;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Unmapped statuses return empty, which makes the caller fall back to Message.
        /// </summary>
        private string GetDeviceAddFailureHint(HttpStatusCode responseCode)
        {
            switch (responseCode)
            {
                case HttpStatusCode.Conflict:
                    return PhoenixStrings.DeviceAddStatusConflict;
                case HttpStatusCode.Unauthorized:
                    return PhoenixStrings.DeviceAddStatusUnauthorized;
                case HttpStatusCode.ServiceUnavailable:
                    return PhoenixStrings.DeviceAddStatusServiceUnavailable;
                case HttpStatusCode.NoContent:
                    return PhoenixStrings.DeviceAddStatusVxToolboxError;
                default:
                    return string.Empty;
            }
        }
    }
}
