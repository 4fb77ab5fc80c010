/*
 * Request carrying only the required id of one sales order quote.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuoteRequest : IRequest
{
    public required int Id { get; set; }
}
