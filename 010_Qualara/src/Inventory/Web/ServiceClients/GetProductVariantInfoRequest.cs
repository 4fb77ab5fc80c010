/*
 * Request carrying a required Id and an Optional-wrapped OrganizationUnitId that may be left out
 * of the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantInfoRequest : IRequest
{
  public required int Id { get; set; }
  public Optional<int> OrganizationUnitId { get; set; }
}
