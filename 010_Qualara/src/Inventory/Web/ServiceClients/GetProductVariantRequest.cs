/*
 * Request carrying one required Id, which object initializers must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantRequest : IRequest
{
  public required int Id { get; set; }
}
