/*
 * Request keyed by the required ProductId and SupplierActorId, with an Optional-wrapped
 * OrganizationalUnitId that is not required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductSupplierPriceRequest : IRequest
{
  public Optional<int> OrganizationalUnitId { get; set; }
  public required int ProductId { get; set; }
  public required int SupplierActorId { get; set; }
}
