/*
 * One page of recalculation entries as an IPageResult; OverallEntryCount may be null, and Entries
 * starts as an empty list.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RecalculateStockConsumptionEntryPageResult : IPageResult<RecalculateStockConsumptionEntry>
{
    public IList<RecalculateStockConsumptionEntry> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public RecalculateStockConsumptionEntryPageResult()
    {
        Entries = new List<RecalculateStockConsumptionEntry>();
    }
}
