/*
 * Page result of FinancialEntryPageEntry items and a nullable overall count; the constructor
 * starts Entries empty, so it is non-null until a caller replaces it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialEntryPageResult : IPageResult<FinancialEntryPageEntry>
    {
        public IList<FinancialEntryPageEntry> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public GetFinancialEntryPageResult()
        {
            Entries = new List<FinancialEntryPageEntry>();
        }
    }
}
