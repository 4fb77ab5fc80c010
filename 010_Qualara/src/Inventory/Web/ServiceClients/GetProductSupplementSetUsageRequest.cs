/*
 * Request carrying one required ProductSupplementSetId, which every object initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductSupplementSetUsageRequest : IRequest
{
  public required int ProductSupplementSetId { get; set; }
}
