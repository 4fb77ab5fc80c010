/*
 * Request pairing a required sales order type id with a required trigger, passed as the
 * ISalesOrderTrigger interface.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderReactionOnTriggerRequest : IRequest
{
    public required int SalesOrderTypeId { get; set; }

    public required ISalesOrderTrigger Trigger { get; set; }
}
