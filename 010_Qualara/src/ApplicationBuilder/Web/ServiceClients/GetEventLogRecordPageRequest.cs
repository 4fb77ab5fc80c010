/*
 * Page request for event log records: Offset and Count are required, and a creation range,
 * description, subject, type and general search patterns, and organizational unit ids are
 * Optional-wrapped filters.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetEventLogRecordPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<string?> DescriptionPattern { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<string?> SearchPattern { get; set; }

        public IList<EventLogRecordSortInfo> SortInfo { get; set; }

        public Optional<string?> SubjectPattern { get; set; }

        public Optional<string?> TypePattern { get; set; }

        public GetEventLogRecordPageRequest()
        {
            // SortInfo begins empty; each EventLogRecordSortInfo added to it names one property
            // and one direction.
            SortInfo = new List<EventLogRecordSortInfo>();
        }
    }
}
