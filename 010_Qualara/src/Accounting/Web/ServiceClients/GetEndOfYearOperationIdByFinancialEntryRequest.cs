/*
 * Request holding a single required financial entry id; the compiler rejects initializers that
 * leave it out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEndOfYearOperationIdByFinancialEntryRequest : IRequest
    {
        public required int FinancialEntryId { get; set; }
    }
}
