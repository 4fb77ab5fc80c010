/*
 * Request keyed by a required ProductId, with InShadow and OrganizationalUnitId Optional-wrapped
 * and not required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductSuppliersRequest : IRequest
{
  public Optional<bool> InShadow { get; set; }
  public Optional<int> OrganizationalUnitId { get; set; }

  public required int ProductId { get; set; }
}
