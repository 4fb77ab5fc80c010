using Qualara.Core.Contract.Api.Audit;
using System;

namespace Qualara.Core.Audit
{
    public static class TrackModificationsExtensions
    {
        /// <summary>
        /// Gets the latest update date based on record updated/created info
        /// </summary>
        public static DateTimeOffset? GetLatestUpdateDate(this ITrackModifications item)
        {
            // Falls back to the creation time when the record has never been updated; null if
            // neither info is present.
            if (item.UpdatedInfo == null)
            {
                return item.CreatedInfo?.ModifiedAt;
            }

            return item.UpdatedInfo.ModifiedAt;
        }
    }
}
