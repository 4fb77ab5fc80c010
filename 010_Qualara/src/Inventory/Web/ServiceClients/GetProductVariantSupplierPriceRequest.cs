/*
 * Request keyed by the required ProductVariantId and SupplierActorId, with an Optional-wrapped
 * OrganizationalUnitId that need not be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantSupplierPriceRequest : IRequest
{
  public Optional<int> OrganizationalUnitId { get; set; }
  public required int ProductVariantId { get; set; }
  public required int SupplierActorId { get; set; }
}
