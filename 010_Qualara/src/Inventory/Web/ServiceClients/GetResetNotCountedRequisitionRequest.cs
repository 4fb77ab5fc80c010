/*
 * Request carrying one required RequisitionId, set through an object initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetResetNotCountedRequisitionRequest : IRequest
{
  public required int RequisitionId { get; set; }
}
