/*
 * Page result with an Entries list and a nullable OverallEntryCount; the constructor sets Entries
 * to an empty list, so it is non-null before filling.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductsToResetPageResult : IPageResult<ProductToResetInfo>
{
  public IList<ProductToResetInfo> Entries { get; set; }
  public int? OverallEntryCount { get; set; }

  public GetProductsToResetPageResult()
  {
    Entries = new List<ProductToResetInfo>();
  }
}
