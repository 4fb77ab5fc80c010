/*
 * Request for the claim match candidates of one sales order, given a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderClaimMatchCandidatesRequest : IRequest
{
    public required int SalesOrderId { get; set; }
}
