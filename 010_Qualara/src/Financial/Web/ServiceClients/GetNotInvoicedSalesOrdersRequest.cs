/*
 * Request for sales orders with two Optional filters: a customer id and a nullable search pattern.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetNotInvoicedSalesOrdersRequest : IRequest
{
    public Optional<int> CustomerId { get; set; }
    public Optional<string?> SearchPattern { get; set; }
}
