/*
 * Page result of EndOfYearOperationInfo items with a nullable overall count; Entries begins as an
 * empty list in the constructor and stays non-null until a caller replaces it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEndOfYearOperationsPageResult: IPageResult<EndOfYearOperationInfo>
    {
        public IList<EndOfYearOperationInfo> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        public GetEndOfYearOperationsPageResult()
        {
            Entries = new List<EndOfYearOperationInfo>();
        }
    }
}
