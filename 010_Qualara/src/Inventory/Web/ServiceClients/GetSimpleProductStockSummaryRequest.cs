/*
 * Request carrying one required ProductId, set through an object initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSimpleProductStockSummaryRequest : IRequest
{
  public required int ProductId { get; set; }
}
