/*
 * Request keyed by a required ProductVariantId, with InShadow and OrganizationalUnitId as
 * Optional-wrapped members that need not be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantPurchaseQuantitySettingsRequest : IRequest
{
  public Optional<bool> InShadow { get; set; }
  public Optional<int> OrganizationalUnitId { get; set; }
  public required int ProductVariantId { get; set; }
}
