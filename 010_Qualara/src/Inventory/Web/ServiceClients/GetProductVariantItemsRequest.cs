/*
 * GetProductVariantItemKey pairs a ProductId with a nullable VariantId, and the request carries a
 * required list of these keys.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductVariantItemKey
{
  public int ProductId { get; set; }
  public int? VariantId { get; set; }
}

public class GetProductVariantItemsRequest : IRequest
{
  public required IList<GetProductVariantItemKey> ItemKeys { get; set; }
}
