/*
 * One span of a time tracker: From must be set in the initializer, To is nullable, and the owning
 * tracker is held both as an id and as an optional object.
 */
using System;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("TimeTrackerInterval Id={Id}")]
    public class TimeTrackerInterval
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public required DateTimeOffset From { get; set; }

        public int Id { get; set; }

        public TimeTracker? TimeTracker { get; set; }

        public int TimeTrackerId { get; set; }

        public DateTimeOffset? To { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
