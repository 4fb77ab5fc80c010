/*
 * Request whose three members, InShadow, OrganizationalUnitId and ProductVariantId, are all
 * Optional-wrapped, and none is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantSalesPricesModelRequest : IRequest
{
  public Optional<bool> InShadow { get; set; }
  public Optional<int> OrganizationalUnitId { get; set; }
  public Optional<int> ProductVariantId { get; set; }
}
