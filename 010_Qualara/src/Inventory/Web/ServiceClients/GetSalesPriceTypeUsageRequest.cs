/*
 * Request carrying one required SalesPriceTypeId, set through an object initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPriceTypeUsageRequest : IRequest
{
  public required int SalesPriceTypeId { get; set; }
}
