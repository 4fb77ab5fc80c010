/*
 * Command carrying the required purchase order id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RequestApprovalOnPurchaseOrderCommand : ICommand
{
    public required int PurchaseOrderId { get; set; }
}
