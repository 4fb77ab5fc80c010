/*
 * Request that names the sales order whose notes are asked for.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetParsedSalesOrderNotesWithTransientFieldsRequest : IRequest
{
    public required int SalesOrderId { get; set; }
}
