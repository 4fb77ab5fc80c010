/*
 * Request carrying one required Id, which every object initializer must set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductSupplierRequest : IRequest
{
  public required int Id { get; set; }
}
