/*
 * Page result holding a list of FinancialEntry items and a nullable overall count; the constructor
 * starts Entries as an empty list, so a fresh result has no null there.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEndOfYearOperationEntriesPageResult: IPageResult<FinancialEntry>
    {
        public IList<FinancialEntry> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public GetEndOfYearOperationEntriesPageResult()
        {
            Entries = new List<FinancialEntry>();
        }
    }
}
