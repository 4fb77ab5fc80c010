/*
 * Page result of StockEntry items; the constructor starts Entries as an empty list, and
 * OverallEntryCount stays null unless assigned.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetReservationsPageResult : IPageResult<StockEntry>
{
  public IList<StockEntry> Entries { get; set; }
  public int? OverallEntryCount { get; set; }

  public GetReservationsPageResult()
  {
    Entries = new List<StockEntry>();
  }
}
