/*
 * Request with the required ProductIds and SalesPriceTypesIds lists, the latter a concrete List,
 * and an Optional-wrapped OrganizationalUnitId.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPricesForProductsRequest : IRequest
{
  public Optional<int> OrganizationalUnitId { get; set; }
  public required IList<int> ProductIds { get; set; }
  public required List<int> SalesPriceTypesIds { get; set; }
}
