/*
 * Request carrying one required SystemName string in place of a numeric id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPriceTypeBySystemNameRequest : IRequest
{
  public required string SystemName { get; set; }
}
