/*
 * Request whose id list, excluded ids, IncludeDisabled flag and SalesPriceTypeKind list are all
 * Optional-wrapped, so any subset may be set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetSalesPriceTypesRequest : IRequest
{
  public Optional<IList<int>> Ids { get; set; }
  public Optional<IList<int>> IdsToExclude { get; set; }
  public Optional<bool> IncludeDisabled { get; set; }
  public Optional<IList<SalesPriceTypeKind>> Kinds { get; set; }
}
