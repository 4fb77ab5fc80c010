/*
 * Page request over the entries of one import accounting draft, with a required draft id and a
 * required sort list, Offset and Count. Filtering comes from one required
 * ImportAccountingDraftEntriesFilter object instead of many Optional properties. The constructor
 * sets SortInfo to an empty list, so it starts non-null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingDraftEntriesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int DraftId { get; set; }
        public required ImportAccountingDraftEntriesFilter Filter { get; set; }

        /// <summary>
        /// sorting
        /// </summary>
        public IList<ImportAccountingDraftEntrySortInfo> SortInfo { get; set; }

        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        public required int Count { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public GetImportAccountingDraftEntriesPageRequest()
        {
            SortInfo = new List<ImportAccountingDraftEntrySortInfo>();
        }
    }
}
