/*
 * Page request over import accounting match candidates, with a required candidates filter, a sort
 * list and required Offset and Count. The constructor gives SortInfo an empty list, so that list
 * is not required here. The candidate-position request uses the same filter and sort types, but
 * there the sort list is required.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetImportAccountingMatchCandidatesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required ImportAccountingMatchCandidatesFilter Filter { get; set; }

        /// <summary>
        /// sorting
        /// </summary>
        public IList<ImportAccountingMatchCandidatesSortInfo> SortInfo { get; set; }

        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        public required int Count { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public GetImportAccountingMatchCandidatesPageRequest()
        {
            SortInfo = new List<ImportAccountingMatchCandidatesSortInfo>();
        }
    }
}
