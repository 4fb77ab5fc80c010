/*
 * Page result of RevertibleStockDraftEntry items with a nullable OverallEntryCount; the
 * constructor gives Entries an empty list, so it is non-null until reassigned.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetRevertibleStockEntriesPageResult : IPageResult<RevertibleStockDraftEntry>
{
  public IList<RevertibleStockDraftEntry> Entries { get; set; }
  public int? OverallEntryCount { get; set; }

  public GetRevertibleStockEntriesPageResult()
  {
    Entries = new List<RevertibleStockDraftEntry>();
  }
}
