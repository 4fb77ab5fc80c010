/*
 * Request for one page of answer-to-support entries: Offset and Count are required, while notes
 * ids, a creation date range, creator user ids and an HTML body pattern are Optional-wrapped
 * filters.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesAnswerToSupportPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<IList<int>> ApplicationNotesIds { get; set; }

        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAtRange { get; set; }

        public Optional<IList<int>> CreatedByUserIds { get; set; }

        public Optional<string?> HtmlBodyPattern { get; set; }

        /// <summary>
        /// A nullable bool rather than an Optional, so a request that does not set it carries null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public IList<ApplicationNotesAnswerToSupportSortInfo> SortInfo { get; set; }

        public GetApplicationNotesAnswerToSupportPageRequest()
        {
            // SortInfo starts as an empty list, so a request built without sort keys still carries
            // a non-null list.
            SortInfo = new List<ApplicationNotesAnswerToSupportSortInfo>();
        }
    }
}
