/*
 * Page result of FinancialPeriodPart items with a nullable overall count; Entries starts as an
 * empty list, so it is non-null until reassigned.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialPeriodPartsPageResult : IPageResult<FinancialPeriodPart>
    {
        public IList<FinancialPeriodPart> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public GetFinancialPeriodPartsPageResult()
        {
            Entries = new List<FinancialPeriodPart>();
        }
    }
}
