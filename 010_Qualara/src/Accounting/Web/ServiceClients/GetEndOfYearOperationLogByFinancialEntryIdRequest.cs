/*
 * Same shape as the operation-id request: one required financial entry id and nothing else.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEndOfYearOperationLogByFinancialEntryIdRequest: IRequest
    {
        public required int FinancialEntryId { get; set; }
    }
}
