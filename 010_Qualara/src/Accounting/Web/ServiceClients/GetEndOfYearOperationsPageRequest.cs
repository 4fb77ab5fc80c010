/*
 * Page request over end-of-year operations that combines optional range, id-list and
 * organizational-unit filters with a sort list and required Offset and Count. The constructor
 * fills SortInfo with an empty list, so a request built without sorting still carries a non-null
 * list.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEndOfYearOperationsPageRequest: IRequest, IGetEntryPageRequestBase
    {
        public Optional<Range<int?>> EntriesCount { get; set; }
        public Optional<Range<DateTimeOffset?>> Date { get; set; }
        public Optional<IList<int>> MetadataRecordIds { get; set; }
        public Optional<IList<int>> UserIds { get; set; }
        public Optional<Range<int?>> NotBookedDraftEntriesCount { get; set; }
        /// <summary>
        /// Uses NullableEntityIdsFilter rather than a plain id list, unlike the other id filters in
        /// this class.
        /// </summary>
        public Optional<NullableEntityIdsFilter> OrganizationalUnitIds { get; set; }

        /// <summary>
        /// sorting
        /// </summary>
        public IList<EndOfYearOperationSortInfo> SortInfo { get; set; }

        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        public required int Count { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public GetEndOfYearOperationsPageRequest()
        {
            SortInfo = new List<EndOfYearOperationSortInfo>();
        }
    }
}
