/*
 * Request that carries a sales order id with a required message and subject string.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetParsedSalesOrderMessageRequest : IRequest
{
    public required string Message { get; set; }
    public required int SalesOrderId { get; set; }
    public required string Subject { get; set; }
}
