/*
 * Request naming an account by required id, plus an Optional-wrapped FinancialEntryFilter that
 * callers may leave unassigned.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetFinancialAccountBalanceRequest : IRequest
    {
        public required int AccountId { get; set; }

        public Optional<FinancialEntryFilter> FinancialEntryFilter { get; set; }
    }
}
