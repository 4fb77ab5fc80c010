/*
 * Immutable worklog entry whose derived flags gate editing, deletion and splitting; locking blocks
 * all three, booking blocks deletion.
 */
using System;
using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.App.Online
{
    public sealed record OrderWorklog(
        int Id,
        int TaskId,
        DateTimeOffset Date,
        int UserId,
        string User,
        int? StartMinutes,
        int? EndMinutes,
        int Minutes,
        int BookedMinutes,
        bool IsBooked,
        bool IsLocked,
        string Description,
        int? HourProductId,
        string HourProduct)
    {
        public bool CanEdit => !IsLocked;
        public bool CanDelete => !IsBooked && !IsLocked;
        public bool IsUnderBooked => IsBooked && BookedMinutes < Minutes;

        /// <summary>
        /// Smallest of Minutes minus one, unbooked minutes, and span minus one when both ends are
        /// set, floored at zero; e.g. 60 minutes, 45 booked, 480 to 540 gives min(59, 15, 59) = 15.
        /// </summary>
        public int MaxSplitMinutes
            => Math.Max(0, new[] { Minutes - 1, Minutes - BookedMinutes, StartMinutes is int start && EndMinutes is int end ? end - start - 1 : int.MaxValue }
                .Min());

        public bool CanSplit => !IsLocked && MaxSplitMinutes > 0;
    }
}
