/*
 * Request for one adjustment requisition identified by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetAdjustmentRequisitionRequest : IRequest
{
    public required int Id { get; set; }
}
