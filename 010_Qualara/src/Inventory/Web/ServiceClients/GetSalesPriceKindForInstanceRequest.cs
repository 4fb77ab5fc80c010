/*
 * Request carrying a required InstanceId and a required StockTransferEntrySalesPriceKind value in
 * SelectedSalesPriceKind.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPriceKindForInstanceRequest : IRequest
{
  public required int InstanceId { get; set; }
  public required StockTransferEntrySalesPriceKind SelectedSalesPriceKind { get; set; }
}
