using System.ComponentModel.DataAnnotations;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Playback.Bookmarks
{
    /// <summary>
    /// Validation rules of a bookmark's fields.
    /// </summary>
    public static class BookmarkValidation
    {
        /// <summary>
        /// A lock that is on needs a span with both ends set and the start not after the end; a lock that is off is
        /// always valid.
        /// </summary>
        public static ValidationResult ValidateLock(BookmarkLockModel bookmarkLock, ValidationContext context)
        {
            var range = bookmarkLock?.TimeRange;
            if (bookmarkLock == null || !bookmarkLock.IsLocked || (range != null && range.Start.HasValue && range.End.HasValue && range.IsValid))
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(PhoenixStrings.BookmarkLockNotProcessable, new[] { context?.MemberName ?? nameof(BookmarkModel.Lock) });
        }
    }
}
