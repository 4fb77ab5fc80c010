/*
 * Request carrying one required ProductVariantId, set through an object initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantUsageRequest : IRequest
{
  public required int ProductVariantId { get; set; }
}
