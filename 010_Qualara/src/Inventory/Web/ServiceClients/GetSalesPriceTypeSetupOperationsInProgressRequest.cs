/*
 * Request carrying a required list of SalesPriceTypeIds that every initializer must supply.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPriceTypeSetupOperationsInProgressRequest : IRequest
{
  public required IList<int> SalesPriceTypeIds { get; set; }
}
