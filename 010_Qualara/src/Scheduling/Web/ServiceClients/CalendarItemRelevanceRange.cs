using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    ///     Specified the time span in which some calendar item is considered to be "relevant" .
    /// </summary>
    /// <remarks>
    ///     For example, fetching the task occurrences of a task depends on this range.
    /// </remarks>
    public class CalendarItemRelevanceRange
    {
        /// <summary>
        /// Start of the relevance window.
        /// </summary>
        public DateTimeOffset RelevantFrom { get; set; }

        /// <summary>
        /// Null leaves the range open-ended.
        /// </summary>
        public DateTimeOffset? RelevantTo { get; set; }
    }
}
