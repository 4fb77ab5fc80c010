/*
 * Request carrying one required RequisitionId, which every object initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetResetInventoryEntriesCostPriceRequisitionRequest : IRequest
{
  public required int RequisitionId { get; set; }
}
