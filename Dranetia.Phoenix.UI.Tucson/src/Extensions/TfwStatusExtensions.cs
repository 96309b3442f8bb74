using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Extensions
{
    /// <summary>
    ///     Contains <see cref="Tfw_Status"/> extension methods.
    /// </summary>
    public static class TfwStatusExtensions
    {
        #region Extension Methods

        /// <summary>
        ///     Returns a value indicating that the status was a success.
        /// </summary>
        /// <param name="status">Original response status</param>
        /// <returns>True if status <see cref="Tfw_Status.kTFW_STATUS_OK"/>, otherwise false.</returns>
        public static bool IsSuccess(this Tfw_Status status)
        {
            // Only kTFW_STATUS_OK counts as success; every other status, including any value not
            // named in the enum, yields false.
            return status == Tfw_Status.kTFW_STATUS_OK;
        }

        #endregion
    }
}
