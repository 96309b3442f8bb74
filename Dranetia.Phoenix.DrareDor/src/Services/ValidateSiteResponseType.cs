/*
 * Lists the three outcomes a site validation reports: found, failed or not found.
 */
namespace Dranetia.Phoenix.DrareDor.Services {
    public enum ValidateSiteResponseType {
        FOUND,
        FAILED,
        NOT_FOUND
    }
}
